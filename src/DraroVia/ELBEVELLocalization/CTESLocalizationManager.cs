/*
 * Loads a JSON list of localized string entries into a dictionary keyed by id and answers lookups
 * in the currently selected language. InitializeManager fills the table, SetLanguage picks the
 * language, and GetGlobalString returns the text. An empty string comes back wherever the id or
 * the language has no match.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;

namespace DraroVia.ELBEVELLocalization
{
    internal class CTESLocalizationManager : CTESGenericSingleton<CTESLocalizationManager>
    {
        public void InitializeManager(string languageFilename)
        {
            InitializeLanguagePacks(languageFilename);
        }

        public void FinalizeManager()
        {
            this._languageTemplates.Clear();
        }

        private Dictionary<int, ELBEVELLanguageTemplate> _languageTemplates = new Dictionary<int, ELBEVELLanguageTemplate>();
        private void InitializeLanguagePacks(string fileName)
        {
            // A missing file leaves the table empty, so every lookup returns an empty string.
            if (!File.Exists(fileName))
                return;

            try
            {
                // 문자열에 \r \n \t 과 같이 이스케이프문자열이 있을경우 강제로 변환이 됨. 이를 해결하기위해 문자열을 모두지우고 처리함.
                var jsonText = File.ReadAllText(fileName).Replace("\r", "").Replace("\n", "").Replace("\t", "");
                List<ELBEVELLanguageTemplate> languageTemplates = JsonConvert.DeserializeObject<List<ELBEVELLanguageTemplate>>(jsonText);

                // Add throws on a duplicate id; the catch below then drops that entry and all
                // later ones, keeping those already added. A second initialize without
                // FinalizeManager hits this on its first id.
                foreach (var languageTemplate in languageTemplates)
                    this._languageTemplates.Add(languageTemplate._id, languageTemplate);
            }
            catch (Exception)
            {
            }
        }

        public void SetLanguage(ETESLanguageType languageType)
        {
            // Korean and Japanese are also redirected to English below, so after this call the
            // current language is never None, Korean or Japanese.
            if (ETESLanguageType.None == languageType) 
                languageType = ETESLanguageType.English;

            /* Korean, Japanese 미사용 */
            if ((ETESLanguageType.Korean == languageType) || (ETESLanguageType.Japanese == languageType))
                languageType = ETESLanguageType.English;

            this._currentLanguageType = languageType;
        }

        public string GetGlobalString(int id)
        {
            if (!_languageTemplates.ContainsKey(id))
                return string.Empty;

            // Until SetLanguage runs, this field holds the enum's default value.
            switch (this._currentLanguageType)
            {
                case ETESLanguageType.Korean: return _languageTemplates[id]._korean;
                case ETESLanguageType.English: return _languageTemplates[id]._english;
                case ETESLanguageType.Japanese: return _languageTemplates[id]._japanese;
                default: return string.Empty;
            }
        }

        private ETESLanguageType _currentLanguageType;
    }
}
