using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace LedResources
{
    /// <summary>
    /// 多语言表: each form's texts under its form ID, keyed by control name (the form's own name
    /// gives its title), and the shared strings. Records read
    /// &lt;Record ID="..." Chinese="..."&gt;...&lt;/Record&gt;; the program shows the Chinese text.
    /// </summary>
    public class MultiLanguage
    {
        /// <summary>
        /// The form whose texts Refresh applies
        /// </summary>
        public string NowFormID = "";
        private Dictionary<string, Dictionary<string, string>> forms = new Dictionary<string, Dictionary<string, string>>();
        private Dictionary<string, string> strings;

        public MultiLanguage(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            foreach (XmlElement form in doc.DocumentElement.SelectNodes("Form"))
                forms[form.GetAttribute("ID")] = ReadRecords(form);
            strings = ReadRecords(doc.DocumentElement.SelectSingleNode("Strings"));
        }

        private static Dictionary<string, string> ReadRecords(XmlNode parent)
        {
            Dictionary<string, string> records = new Dictionary<string, string>();
            foreach (XmlElement record in parent.SelectNodes("Record"))
                records[record.GetAttribute("ID")] = record.GetAttribute("Chinese");
            return records;
        }

        /// <summary>
        /// A key that the table lacks is shown as it is.
        /// </summary>
        public string GetStr(string key)
        {
            string text;
            return strings.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// Sets the texts of the form and of all its controls from the entries for NowFormID.
        /// </summary>
        public void Refresh(Form form)
        {
            Dictionary<string, string> texts;
            if (forms.TryGetValue(NowFormID, out texts))
                SetTexts(form, texts);
        }

        private static void SetTexts(Control control, Dictionary<string, string> texts)
        {
            string text;
            if (texts.TryGetValue(control.Name, out text))
                control.Text = text;
            foreach (Control child in control.Controls)
                SetTexts(child, texts);
        }
    }
}
