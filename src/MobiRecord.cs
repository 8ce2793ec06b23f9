/*
 * Data-contract record for one browsable entry, located by mainPage, subject, category and name.
 * Every property is a DataMember, so the whole record can be serialized, and the MobiReader
 * filters group and deduplicate records by these fields.
 */
using System.Runtime.Serialization;

namespace MobiReader
{
    /// <summary>
    /// Mobi User Record
    /// </summary>
    [DataContract]
    public class MobiRecord
    {
        private int _key;
        private string _mainPage;
        private string _subject;
        private string _category;
        /// <summary>
        /// Text for showing the category. Subject passes it to the Name page along with the
        /// category value.
        /// </summary>
        private string _categoryDisplay;
        /// <summary>
        /// processName keeps one record for each distinct value of this field.
        /// </summary>
        private string _name;
        public MobiRecord()
        {
        }

        [DataMember]
        public int key
        {
            get { return _key; }
            set { this._key = value; }
        }

        [DataMember]
        public string mainPage
        {
            get { return _mainPage; }
            set { this._mainPage = value; }
        }

        [DataMember]
        public string subject
        {
            get { return _subject; }
            set { this._subject = value; }
        }

        [DataMember]
        public string category
        {
            get { return _category; }
            set { this._category = value; }
        }

        [DataMember]
        public string categoryDisplay
        {
            get { return _categoryDisplay; }
            set { this._categoryDisplay = value; }
        }

        [DataMember]
        public string name
        {
            get { return _name; }
            set { this._name = value; }
        }

    }

}
