/*
 * Builds the default save table: InitData writes one value per key. Each key is made by Tool.Key,
 * which joins enum names and other parts with underscores, because string concatenation uses an
 * enum's name; examples are "Option_BGM" and "BestScore_EASY_BASIC". Unlock and Achievement
 * entries use 0 for unlocked and 1 for locked, and SaveDataManager reads them back the same way.
 * SaveDataManager later reads and writes these same keys.
 */
using System;

namespace Quadavik.SaveSystem
{
    public class UserData : IData
    {
        /// <summary>
        /// Achievement를 제외한 Index 카운트는 바꾸지 말기
        /// 이미 데이터가 저장돼있어서 변경하면 인덱스를 잘못 읽음
        /// </summary>
        public enum DATATYPE
        {
            BestScore,
            DropCount,
            Unlock,
            Achievement,
            Progress,
            Option,
            ETC
        }

        /// <summary>
        /// Names inside the ETC group; each is combined with DATATYPE.ETC, so ETC.Coin gives the
        /// key "ETC_Coin".
        /// </summary>
        public enum ETC
        {
            ShowTutorial,
            Coin,
            ContainerIndex,
            RemoveAds,
            RateUsTime,
            Version
        }

        public enum OPTION
        {
            BGM,
            SE,
            Languages,
            Graphic
        }

        /// <summary>
        /// COUNT marks the end of the range InitData fills and Count is the same value, so
        /// Shopping, which comes after it, gets no default.
        /// </summary>
        public enum PROGRESS
        {
            NoItem,
            Lucky,
            Mediator,
            CountNor,
            CountExp,
            CountRub,
            GameOver,
            LifeSave,
            MaxHeight,
            CountTruck,
            CountHarbor,
            COUNT,
            Count = COUNT,
            Shopping
        }
        /// <summary>
        /// The file name is handed straight to the IData constructor.
        /// </summary>
        public UserData(string fileName) : base(fileName)
        {
        }

        /// <summary>
        /// IData의 추상 함수</summary>
        protected override void InitData()
        {
            //옵션
            SetData(Tool.Key(DATATYPE.Option, OPTION.BGM), 0.5f);
            SetData(Tool.Key(DATATYPE.Option, OPTION.SE), 1);
            SetData(Tool.Key(DATATYPE.Option, OPTION.Languages), 0);
            SetData(Tool.Key(DATATYPE.Option, OPTION.Graphic), 1);

            // The loop stops before COUNT, so NoItem through CountHarbor start at 0.
            for (PROGRESS progress = PROGRESS.NoItem; progress < PROGRESS.COUNT; progress++)
            {
                SetData(Tool.Key(DATATYPE.Progress, progress), 0);
            }

            //업적
            for (ACHIEVEMENT achieve = ACHIEVEMENT.CargoOperator; achieve < ACHIEVEMENT.COUNT; achieve++)
            {
                // 1 means locked; SaveDataManager.SetUnlockData writes 0 to unlock.
                SetData(Tool.Key(DATATYPE.Achievement, achieve), 1);
            }

            //최고기록, 드랍갯수, ......
            for (DIFFICULT diff = DIFFICULT.EASY; diff < DIFFICULT.HARDCORE; diff++)
            {
                // Both upper bounds are exclusive, so HARDCORE and CONTAINERMODE.OTHER get no
                // entries here.
                for (CONTAINERMODE mode = CONTAINERMODE.BASIC; mode < CONTAINERMODE.OTHER; mode++)
                {
                    SetData(Tool.Key(DATATYPE.BestScore, diff, mode), 0);
                    SetData(Tool.Key(DATATYPE.DropCount, diff, mode), 0);
                    SetData(Tool.Key(DATATYPE.Unlock, diff, mode), 1);
                }
            }
            //container unlock
            for (IAPCONTAINER container = IAPCONTAINER.Cargo; container < IAPCONTAINER.EMPTY; container++)
            {
                SetData(Tool.Key(DATATYPE.Unlock, container), 1);
            }

            // These two lines overwrite the 1 that the loops above wrote, so they must stay after
            // the loops or both entries would start locked.
            SetData(Tool.Key(DATATYPE.Unlock, DIFFICULT.EASY, CONTAINERMODE.BASIC), 0); // 태초의언박싱은처음부터해금
            SetData(Tool.Key(DATATYPE.Unlock, IAPCONTAINER.Cargo), 0); //화물콘테이너는 처음부터 해금

            //잡다한 추가 데이터....
            SetData(Tool.Key(DATATYPE.ETC, ETC.ShowTutorial), 1);
            SetData(Tool.Key(DATATYPE.ETC, ETC.RemoveAds), 1);
            SetData(Tool.Key(DATATYPE.ETC, ETC.Coin), 100);
            SetData(Tool.Key(DATATYPE.ETC, ETC.ContainerIndex), 0);
            SetData(Tool.Key(DATATYPE.ETC, ETC.RateUsTime), DateTime.Today.AddDays(-1));
            SetData(Tool.Key(DATATYPE.ETC, ETC.Version), 0);
            SetData(Tool.Key(DATATYPE.ETC, "Egg1"), 1);

        }
    }
}
