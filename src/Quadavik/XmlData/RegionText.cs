/*
 * Loads one language's strings from a list of XML rows and serves them by section and offset. The
 * constructor restores the saved language index and loads that language. NextLanguage and
 * FixedLanguage change the index and reload. ChangeLanguage keeps each row's text in order and
 * records the position after each "@" row, and GetText adds an offset to the position recorded for
 * a section. Every ModeTranslation overload is a fixed mapping onto GetText.
 */
using System.Collections.Generic;
using System.Xml;
using Quadavik.SaveSystem;

namespace Quadavik.XmlData
{
	public class RegionText
	{
		/// <summary>
		/// Row texts for the current language in row order, "@" rows included, so positions line up
		/// with markers.
		/// </summary>
		private List<string> regionText;
		/// <summary>
		/// The k-th "@" row adds its position plus one here, and GetText looks that up by TextType
		/// value k.
		/// </summary>
		private List<int> markers;
		private SaveDataManager save;

		/// <summary>
		/// The saved option is an index into this list, not a LANGUAGE value.
		/// </summary>
		public List<LANGUAGE> activation = new List<LANGUAGE>();

		private XmlNodeList xmlNodes;

		private int index;

		public RegionText(XmlNodeList xmlNodes)
		{
			this.save = SaveDataManager.GetInstance;
			this.regionText = new List<string>();
            this.markers = new List<int>();

            // The list must be filled before the saved index is checked against maxIndex.
            AddLanguage();
			this.xmlNodes = xmlNodes;
            this.index = save.GetDataToValue<int>(UserData.DATATYPE.Option, UserData.OPTION.Languages);

            // A saved index past the end falls back to 0, the first entry (English).
            if (index > maxIndex)
            {
                index = 0;
            }

            ChangeLanguage ();
		}

		public LANGUAGE language { get { return activation [index]; } }
		public int currentIndex { get { return index; } }
		public int maxIndex { get { return activation.Count - 1; } }

		private void AddLanguage()
		{
			activation.Add (LANGUAGE.English);
			activation.Add (LANGUAGE.German);
			activation.Add (LANGUAGE.French);
			activation.Add (LANGUAGE.Spanish);
			activation.Add (LANGUAGE.Japanese);
			activation.Add (LANGUAGE.Korean);
		}

		private void ChangeLanguage()
		{
			// The enum name is also the XML child element name, for example "Korean".
			string language = activation [index].ToString ();

			this.regionText.Clear ();
			this.markers.Clear ();

			for(int i = 0; i < xmlNodes.Count; i++)
			{
				XmlNode xmlNode = xmlNodes.Item (i).SelectSingleNode (language);
				// Reading stops at the first row that lacks this language's element, so later rows
				// are not loaded.
				if (xmlNode == null) break;

                if (xmlNode.InnerText.Equals("@"))
                {
					// Example: if rows 0 and 5 are "@", markers becomes [1, 6], so each section
					// begins on the row after its marker.
					this.markers.Add (i + 1);
				}

				this.regionText.Add(xmlNode.InnerText);
            }

			// A short read means some row lacked the element; the error names the language.
			if (this.regionText.Count < xmlNodes.Count) {
				UnityEngine.Debug.Log (regionText.Count + " : " + xmlNodes.Count);
				UnityEngine.Debug.LogError (string.Format ("Check your language sheet. Maybe it\'s empty. [language : {0} Line : {1}]", language, this.regionText.Count + 3));
			}
		}

        public void FixedLanguage()
        {
            index = save.GetDataToValue<int>(UserData.DATATYPE.Option, UserData.OPTION.Languages);
            if (index > maxIndex)
            {
                index = 0;
            }
            ChangeLanguage();
        }

        /// <summary>
        /// There is no wrap-around: at either end nothing changes and false is returned. A
        /// successful step saves the index before reloading, so the choice survives a later
        /// FixedLanguage.
        /// </summary>
        public bool NextLanguage(bool isLeft)
		{
            bool isChange = false;
			if (isLeft && index > 0) {
				index--;
                save.SetData(UserData.DATATYPE.Option, UserData.OPTION.Languages, index);
				ChangeLanguage ();
                isChange = true;
            }
			else if (!isLeft && index < maxIndex) {
				index++;
                save.SetData(UserData.DATATYPE.Option, UserData.OPTION.Languages, index);
                ChangeLanguage ();
                isChange = true;
            }

            return isChange;
		}

		public string GetText(TextType type, int num)
		{
			string text = "Empty";

			int startLine = 0;

			try {
				// Example: with markers [1, 6], GetText((TextType)1, 2) reads row 6 + 2 = 8. A
				// TextType value with no marker throws here, and the catch logs the type and
				// offset and leaves "Empty".
				startLine = markers[(int)type] + num;
				if (regionText.Count > startLine)
					text = regionText[startLine];
			} catch {
				UnityEngine.Debug.Log (string.Format("{0} {1}", type, num));
			}

			return text;
		}

        public string ModeTranslation(CONTAINERMODE value)
        {
            string text = string.Empty;
            switch(value)
            {
                case CONTAINERMODE.TUTORIAL:
                    text = GetText(TextType.ContainerMode, 0);
                    break;
                case CONTAINERMODE.BASIC:
                    text = GetText(TextType.ContainerMode, 1);
                    break;
                case CONTAINERMODE.EXPLOSIVE:
                    text = GetText(TextType.ContainerMode, 2);
                    break;
                case CONTAINERMODE.MIXED:
                    text = GetText(TextType.ContainerMode, 4);
                    break;
            }
            return text;
        }

        /// <summary>
        /// This order differs from the activation list; for example, Korean is row 1 here but index
        /// 5 there.
        /// </summary>
        public string ModeTranslation(LANGUAGE value)
        {
            string text = string.Empty;
            switch (value)
            {
                case LANGUAGE.English:
                    text = GetText(TextType.Language, 0);
                    break;
                case LANGUAGE.Korean:
                    text = GetText(TextType.Language, 1);
                    break;
                case LANGUAGE.Japanese:
                    text = GetText(TextType.Language, 2);
                    break;
                case LANGUAGE.French:
                    text = GetText(TextType.Language, 3);
                    break;
                case LANGUAGE.German:
                    text = GetText(TextType.Language, 4);
                    break;
                case LANGUAGE.ChineseSimple:
                    text = GetText(TextType.Language, 5);
                    break;
                case LANGUAGE.ChineseTraditional:
                    text = GetText(TextType.Language, 6);
                    break;
                case LANGUAGE.Russian:
                    text = GetText(TextType.Language, 7);
                    break;
                case LANGUAGE.Spanish:
                    text = GetText(TextType.Language, 8);
                    break;
                case LANGUAGE.Portuguese:
                    text = GetText(TextType.Language, 9);
                    break;
                case LANGUAGE.Dutch:
                    text = GetText(TextType.Language, 10);
                    break;
                case LANGUAGE.Italian:
                    text = GetText(TextType.Language, 11);
                    break;
            }
            return text;
        }

		public string ModeTranslation(ItemType value, bool isExplanation = false)
		{
			string text = string.Empty;

			int line = 0;

			switch (value) 
			{
			// NONE yields an empty string; the other items map to consecutive rows of the Item or
			// ItemExplanation section.
			case ItemType.NONE: 		line = -1;	break;
			case ItemType.BLIND: 		line = 0;	break;
			case ItemType.ENLARGE: 		line = 1;	break;
			case ItemType.INVERSE: 		line = 2;	break;
			case ItemType.LIFESAVER: 	line = 3;	break;
			case ItemType.REMOVE: 		line = 4;	break;
			case ItemType.RULER: 		line = 5;	break;
			case ItemType.SWITCH: 		line = 6;	break;
			case ItemType.BALL: 		line = 7;	break;
			}

			if (line >= 0) 
			{
				if (isExplanation)  text = GetText (TextType.ItemExplanation, line);
				else                text = GetText (TextType.Item, line);
			}

			return text;
		}

		public string ModeTranslation(ACHIEVEMENT value, bool isExplanation = false)
        {
            string text = string.Empty;

            // The enum value is the row itself, so achievement rows must follow the enum order.
            int line = (int)value;

            if (line >= 0)
            {
                if (isExplanation) text = GetText(TextType.achieveExplanation, line);
                else text = GetText(TextType.Achievemane, line);
            }


            return text;
        }
    }
}
