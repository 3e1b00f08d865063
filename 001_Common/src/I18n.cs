using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Common
{
    /// <summary>
    ///     Translations, read from the I18n file:
    ///     &lt;I18n&gt;&lt;Language code="FR-FR"&gt;&lt;Text key="..."&gt;...&lt;/Text&gt;&lt;/Language&gt;&lt;/I18n&gt;
    /// </summary>
    public static class I18n
    {
        private const string ProductNameToken = "{ProductName}";

        private static Dictionary<string, string> _texts = new Dictionary<string, string>();
        private static Dictionary<string, string> _defaultTexts = new Dictionary<string, string>();
        private static string _productName = string.Empty;

        /// <summary>
        ///     Loads the texts of the language and of the default language
        /// </summary>
        public static void Init(string language, string defaultLanguage, string file, string productName)
        {
            var document = XDocument.Load(file);
            _texts = Texts(document, language);
            _defaultTexts = Texts(document, defaultLanguage);
            _productName = productName ?? string.Empty;
        }

        /// <summary>
        ///     The text of the key in the language, else in the default language, else the key itself
        /// </summary>
        public static string _(string key)
        {
            string text;
            if (key == null || !_texts.TryGetValue(key, out text) && !_defaultTexts.TryGetValue(key, out text))
                return key;
            return text.Replace(ProductNameToken, _productName);
        }

        private static Dictionary<string, string> Texts(XDocument document, string language)
        {
            var texts = new Dictionary<string, string>();
            var elements = document.Root.Elements("Language")
                .Where(l => string.Equals((string)l.Attribute("code"), language, StringComparison.OrdinalIgnoreCase))
                .Elements("Text");
            foreach (var text in elements)
                texts[(string)text.Attribute("key")] = text.Value;
            return texts;
        }
    }
}
