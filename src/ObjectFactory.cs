/*
 * Pools effect instances. Awake creates thirty instances of each non-null InGameEffects prefab
 * under storage and keeps them on a stack per index. PlayGameEffect pops an instance and plays it,
 * adding one new instance first when that stack is empty. Each EffectScript hands itself back
 * through EndedEffect when it finishes. Every created effect's End is also added to one multicast
 * delegate, which is invoked when a scene loads while the factory has more than one child.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ObjectFactory : MonoBehaviour
{
    [SerializeField]
    Transform storage;
    
    [SerializeField]
	GameObject[] InGameEffects;

	public GameObject[] UIEffects;
	public GameObject[] InGameObjects;

    Stack<EffectScript>[] gameEffects;
    System.Action stopAllEffect;

    Transform myTransform;
    EventSystem eSystem;

    void Awake()
    {
        myTransform = transform;

        // There is one stack per prefab slot, and a slot whose prefab is null keeps a null stack.
        gameEffects = new Stack<EffectScript>[InGameEffects.Length];

        for (int i = 0; i < gameEffects.Length; i++)
        {
            if (InGameEffects[i] != null)
            {
                gameEffects[i] = new Stack<EffectScript>();

                for (int j = 0; j < 30; j++)
                {
                    CreateEffect(i);
                }
            }
        }        
    }

    void CreateEffect(int index)
    {
        GameObject go = Instantiate(InGameEffects[index], storage);
        EffectScript effect = go.GetComponent<EffectScript>();
        
        // EndedEffect is the return path: the effect passes its own index back, so it lands on the
        // stack it came from.
        effect.Init(index, myTransform, storage, EndedEffect);

        stopAllEffect += effect.End;
        gameEffects[index].Push(effect);
    }

    void EndedEffect(EffectScript effect, int index)
    {
        gameEffects[index].Push(effect);
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (myTransform.childCount > 1)
        {
            stopAllEffect();
        }
    }

    void OnDestroy()
    {
    }

    public void PlayGameEffect(int index, Transform parent)
    {
        if (gameEffects[index].Count <= 0)
        {
            CreateEffect(index);
        }

        gameEffects[index].Pop().Play(parent, Quaternion.identity);
    }

    public void PlayGameEffect(int index, Vector3 pos, Quaternion quater, Hashtable hash = null)
    {
		if (gameEffects [index].Count <= 0) 
		{
			CreateEffect (index);
		}

        if (hash == null) // hash가 없으면 생성하고 끝
        {
            gameEffects[index].Pop().Play(pos, quater);
        }
        else // hash가 있으면 마이넘버를 가장 상위에 위치시켜놓은 다음 이터온 
        {
            // Peek and then Pop act on the same top instance, so the effect that starts playing is
            // the one handed to iTween.MoveTo with the caller's hash of tween arguments.
            gameEffects[index].Peek().Play(pos, quater); // 젤 상위 곧 자신 => 마이넘버
            iTween.MoveTo(gameEffects[index].Pop().gameObject, hash); // 자신 팝
        }
    }

    public void PlayGameEffect(int index, Vector3 pos, Hashtable hash = null)
    {
		// When no rotation is given, the prefab's own rotation is used.
		PlayGameEffect(index, pos, InGameEffects[index].transform.rotation, hash);
    }
}
