namespace Quadavik.SaveSystem
{
    static class Tool
    {
        /// <summary>
        /// Joins each part's ToString with "_"; enums give their names, e.g. Key(DATATYPE.Option,
        /// OPTION.BGM) is "Option_BGM". No parts gives an empty key.
        /// </summary>
        public static string Key(params object[] keys)
        {
            string key = string.Empty;
            //0_0_0_0 <-- cask easy, 2cask easy 유니온 유닛, ETC 첫번째 데이터
            for (int i = 0; i < keys.Length; i++)
            {
                key += keys[i];

                if (i < keys.Length - 1)
                {
                    key += "_";
                }
            }
            return key;
        }

    }
}
