/*
 * Single access point for saved user data. InitSaveData creates a UserData for the "UserData" file
 * and loads it; after that, every getter and setter rebuilds the same underscore-joined key that
 * UserData.InitData uses and forwards the call to the user object. InitSaveData has to run first,
 * since user is assigned only there. Save serializes through UserData and also passes the result
 * to the cloud save. Unlock values are inverted on reading: a stored 0 means unlocked and any
 * value above 0 means locked.
 */
using UnityEngine;
using System;
using Quadavik.SaveSystem;

public class SaveDataManager
{

    UserData user;

    public bool isNewData;

    /// <summary>
    /// Kept private because Singleton looks up only a non-public parameterless constructor and
    /// returns null when it finds none.
    /// </summary>
    private SaveDataManager() { }

    public static SaveDataManager GetInstance
    {
        get
        {
            return Singleton<SaveDataManager>.GetInstance;
        }
    }


    public void InitSaveData()
    {
        user = new UserData("UserData");
        isNewData = user.Load();
        Debug.Log(">> LOAD GAME DATA");
    }

    public string Save()
    {
        string returnData = user.Save();
        // The string from UserData.Save goes to cloud storage and is also returned to the caller.
        GooglePlayManager.SaveToCloud(returnData);
        Debug.Log(">> SAVE GAME DATA");

        return returnData;
    }

    public void Merge(string data)
    {
        user.Merge(data);
    }

    /*
     *UserData의 GetDataToValue를 이용한 값 반환
     *type : enum 자료형으로 (베스트점수? 드랍갯수?....?? )
     *kind : UserData에 입력할 key값 정보들
     *difficult : DIFFICULT enum 자료형 (EASY, NOMAL, HARD....)
     *con : CONTAINERMODE enum 자료형 (CASK, CARGO, FLASK....)
     */

    public T GetDataToValue<T>(UserData.DATATYPE type, GameData.KindOfGame kindOfGame)
    {
        string key = string.Empty;
        key = Quadavik.SaveSystem.Tool.Key(type, kindOfGame.difficult, kindOfGame.containerMode);
        return user.GetDataToValue<T>(key);
    }

    public T GetDataToValue<T>(UserData.DATATYPE type, DIFFICULT difficult, CONTAINERMODE con)
    {
        string key = string.Empty;
        key = Quadavik.SaveSystem.Tool.Key(type, difficult, con);
        return user.GetDataToValue<T>(key);
    }

    public T GetDataToValue<T>(UserData.PROGRESS progress)
    {
        return user.GetDataToValue<T>(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.Progress, progress));
    }

    public bool GetUnlockAchieve(ACHIEVEMENT key)
    {
        // A stored 0 gives true (unlocked); the default of 1 from InitData gives false.
        return user.GetDataToValue<int>(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.Achievement, key)) > 0 ? false : true;
    }

    public bool GetUnlockMode(GameData.KindOfGame kindOfGame)
    {
        string key = string.Empty;
        key = Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.Unlock, kindOfGame.difficult, kindOfGame.containerMode);

        // Read the same way as achievements: EASY/BASIC starts at 0 and reads as unlocked, and the
        // other combinations start at 1.
        return user.GetDataToValue<int>(key) > 0 ? false : true;
    }

    public void SetUnlockMode(GameData.KindOfGame kind)
    {
        // Writes 0, the value GetUnlockMode reads as unlocked.
        SetData(UserData.DATATYPE.Unlock, kind, 0);
    }

    public T GetDataToValue<T>(UserData.DATATYPE type, UserData.OPTION option)
    {
        return user.GetDataToValue<T>(Quadavik.SaveSystem.Tool.Key(type, option));
    }

    public void SetData(UserData.DATATYPE type, GameData.KindOfGame kind, object value)
    {
        string key = string.Empty;
        key = Quadavik.SaveSystem.Tool.Key(type, kind.difficult, kind.containerMode);

        user.SetData(key, value);
    }

    public void SetData(UserData.DATATYPE type, UserData.OPTION option, object value)
    {
        user.SetData(Quadavik.SaveSystem.Tool.Key(type, option), value);
    }

    public void SetUserCoin(int coin)
    {
        user.SetData(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.ETC, UserData.ETC.Coin), coin);
    }

    public int GetUserCoin()
    {
        return user.GetDataToValue<int>(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.ETC, UserData.ETC.Coin));
    }

    public bool IsTutorialCheck
    {
        // True once ShowTutorial holds 0; InitData starts it at 1.
        get { return user.GetDataToValue<int>(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.ETC, UserData.ETC.ShowTutorial)) == 0; }
        // Inverted on write: true stores 0 and false stores 1.
        set { user.SetData(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.ETC, UserData.ETC.ShowTutorial), value == true ? 0 : 1); }
    }

    public void SetUnlockData(ACHIEVEMENT key)
    {
        user.SetData(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.Achievement, key), 0);
    }

    public void SetProgressData(UserData.PROGRESS key, object value)
    {
        user.SetData(Quadavik.SaveSystem.Tool.Key(UserData.DATATYPE.Progress, key), value);
    }

    public void SetUserData(object value, params object[] keys)
    {
        // The keys are joined exactly as Tool.Key joins them elsewhere, so (DATATYPE.ETC, "Egg1")
        // reaches the "ETC_Egg1" entry set in InitData.
        user.SetData(Quadavik.SaveSystem.Tool.Key(keys), value);
    }

    public T GetUserData<T>(params object[] keys)
    {
        return user.GetDataToValue<T>(Quadavik.SaveSystem.Tool.Key(keys));
    }

}
