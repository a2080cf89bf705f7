/*
 * Controls the in-game HUD for a round. OnAwake picks the layout for single or multiplayer play,
 * and the public methods then update the score and count displays, item slots, player markers and
 * the container box. A turn change runs in two steps: SwitchPlayerTurn plays the flow text at
 * once, and a second later ChangeMarkerToPlayer moves the marker and hides the flow text again.
 * The container box's renderer, particles, light and start position are cached once in box.
 */
using Quadavik.XmlData;
using System;
using System.Collections;
using UnityEngine;
using Quadavik.Game;
using UnityEngine.UI;

public class Menu_Game : MenuController
{

    //Structs
    struct ContainerBox
    {
        public MeshRenderer mesh;
        public ParticleSystem particle;
        public Vector3 posOriginal;
        public Light light;
        public ContainerBox(GameObject box)
        {
            mesh = box.GetComponent<MeshRenderer>();
            particle = box.GetComponent<ParticleSystem>();
            light = box.GetComponent<Light>();
            posOriginal = box.transform.position;
        }
    }

    //Inspector
    [SerializeField] GameObject containerBox;

    [SerializeField] GameObject containerCount;

    [SerializeField] Transform posTitle;    //Title
    [SerializeField] Image activeItem;                //Image
    [SerializeField] UI_ItemSlot ui_ItemSlotsP1;    //ContainerUI
    [SerializeField] UI_ItemSlot ui_ItemSlotsP2;    //ContainerUI
    [SerializeField] UI_StringDisplay[] ui_ConCounts;   //ContainerUI
    [SerializeField] GameObject GO_MarkerP1;        //GO
    [SerializeField] GameObject GO_MarkerP2;        //GO
    [SerializeField] GameObject GO_Remaining;       //GO
    [SerializeField] FlowText flowText;             //ContainerUI

    [SerializeField] GameObject[] obj_Modes;

    [SerializeField] UI_IntDisplay[] ui_Scores;    



    //Inner
    ContainerBox box;


    public Vector3 posContainer { get { return box.posOriginal; } }
    public Light lightContainer { get { return box.light; } }
    public ParticleSystem particleContainer { get { return box.particle; } }
    public UI_IntDisplay ui_Score
    {
        get
        {
            // Hard difficulty uses the second score display, any other difficulty the first.
            return GD.difficult == DIFFICULT.HARD ? ui_Scores[1] : ui_Scores[0];
        }
    }
    public UI_StringDisplay ui_ConCount
    {
        get
        {
            // The second count display is used only for hard multiplayer; every other case uses
            // the first.
            UI_StringDisplay ret = ui_ConCounts[0];
            if (GD.difficult == DIFFICULT.HARD)
            {
                if (!GD.isTogether)
                    ret = ui_ConCounts[0];
                else
                    ret = ui_ConCounts[1];
            }
            return ret;
        }
    }
    
    protected override void OnAwake()
    {
        base.OnAwake();
        // Multiplayer uses layout 2 and single play the difficulty's numeric value; of the first
        // three layouts only the matching one stays active.
        int layoutIndex = GD.isTogether ? 2 : (int)GD.difficult;
        for (int j = 0; j < 3; j++)
        {
            obj_Modes[j].SetActive(j.Equals(layoutIndex));
        }

        if (GD.isTogether) {
            containerCount.SetActive(false);
        }else
        {
            containerCount.SetActive(true);
            // Single play hides the P1 item slot, which is why ItemSlot sends P1 to the P2 slot in
            // that case.
            ui_ItemSlotsP1.gameObject.SetActive(false);
        }

        GO_Remaining.SetActive(true);
        flowText.gameObject.SetActive(false);
        
        box = new ContainerBox(containerBox);
    }

    public UI_ItemSlot ItemSlot(PlayerTurn target)
    {
        UI_ItemSlot ret = null;
        // Trace: single play with P1 returns ui_ItemSlotsP2, multiplayer with P1 returns
        // ui_ItemSlotsP1, and P2 returns ui_ItemSlotsP2 in both cases.
        if (target == PlayerTurn.P1)
        {
            if (GD.isTogether)
                ret = ui_ItemSlotsP1;
            else
                ret = ui_ItemSlotsP2;

        }
        else
        {
            ret = ui_ItemSlotsP2;
        }
        return ret;
    }
    

    public void ChangeMarkerToPlayer(PlayerTurn target)
    {
        bool P1 = target == PlayerTurn.P1;

        // Only the active player's marker keeps its sine scale running.
        GO_MarkerP1.GetComponent<BGFX_sineScale>().enabled = P1;
        GO_MarkerP2.GetComponent<BGFX_sineScale>().enabled = !P1;
        
        if (P1)
            GO_MarkerP1.GetComponent<ParticleSystem>().Emit(25);
        else
            GO_MarkerP2.GetComponent<ParticleSystem>().Emit(25);
        GD.audio.PlaySE("snd_Bell");
        flowText.gameObject.SetActive(false);
        GO_Remaining.SetActive(true);
    }
    public void SetItemActive(Sprite sprite, Color color)
    {
        activeItem.sprite = sprite;
        activeItem.color = color;
    }

    public void SetColorType(ColorType color)
    {
        box.mesh.material = GD.GetMaterialToContainer(color);
        box.particle.Emit(25);
        GD.audio.PlaySE("snd_Bell");
    }
    public void SetColorType(Color color)
    {
        // Tints the current material without the particle burst or bell that the ColorType
        // overload plays.
        box.mesh.material.SetColor("_Color", color);
    }

    public void PlaySwitchAnimation(PlayerTurn currentPlayer)
    {
        GO_Remaining.SetActive(false);
        flowText.gameObject.SetActive(true);
        flowText.Play(currentPlayer);
    }

    public void SetItemImage(ItemType type)
    {
        // The slot follows GameController's current player.
        ItemSlot(GameController.GetInstance.currentPlayer).SetItem(type, GD.GetItemSprite(type));
    }

    public void BadItemAlarm(PlayerTurn target, bool onOff)
    {
        ItemSlot(target).BadItemAlarm(onOff);
    }

    public void UseItemEffect(int count)
    {
        box.particle.Emit(count);
    }

    public void SetNextTargetColor(ColorType color)
    {
        SetColorType(color);
    }

    public void SwitchPlayerTurn(PlayerTurn target)
    {
        PlaySwitchAnimation(target);
        // WaitForSeconds counts scaled time, so the marker change doesn't advance while timeScale
        // is 0.
        StartCoroutine(ChangeMarkerLater(target));
    }

    IEnumerator ChangeMarkerLater(PlayerTurn target)
    {
        yield return new WaitForSeconds(1f);
        ChangeMarkerToPlayer(target);
    }

    // A pause hides the HUD and stops ChangeMarkerLater: the pending switch ends when it comes back.
    void OnEnable()
    {
        // OnAwake has already hidden the flow text by the first enable, so this only acts when the
        // component is re-enabled during a pending switch.
        if (flowText.gameObject.activeSelf)
            ChangeMarkerToPlayer(GameController.GetInstance.currentPlayer);
    }
}
