/*
 * Data-contract settings object returned by MainPage.GetTitleFile. Subject reads it once per page,
 * and MobiThemeUtil uses its colour strings under the "custom" theme. The colour fields hold
 * "#AARRGGBB" text parsed by MobiThemeUtil.Create, so a malformed value throws when a
 * custom-themed page is decorated.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Controls;
using System.Runtime.Serialization;


namespace MobiReader
{
    [DataContract]
    public class Title
    {
        /// <summary>
        /// Each of the ten backing fields is exposed through a DataMember property, so all of them
        /// are serialized.
        /// </summary>
        private string _title;
        private string _textColor;
        private string _bannerBackgroundColor;
        private string _bannerTextColor;
        private string _customFormTheme;
        private int _aid;
        private int _sid;
        private int _recordRows;
        private string _regBackColorAct;
        private string _regColorcode;

        public Title()
        {
        }
            
        [DataMember]
        public string title
        {
            get {return _title;}
            set {this._title = value;}
        }

        /// <summary>
        /// Foreground for list items under the "custom" theme, applied through GetListColor.
        /// </summary>
        [DataMember]
        public string textColor
        {
            get {return _textColor;}
            set {this._textColor = value;}
        }

        /// <summary>
        /// Background of a page's header grid under the "custom" theme.
        /// </summary>
        [DataMember]
        public string bannerBackgroundColor
        {
            get {return _bannerBackgroundColor;}
            set {this._bannerBackgroundColor = value;}
        }
    
        /// <summary>
        /// Header text colour under the "custom" theme.
        /// </summary>
        [DataMember]
        public string bannerTextColor
        {
            get {return _bannerTextColor;}
            set {this._bannerTextColor = value;}
        }
        
        [DataMember]
        public string customFormTheme
        {
            get {return _customFormTheme;}
            set {this._customFormTheme = value;}
        }
       
        [DataMember]
        public int aid
        {
            get {return _aid;}
            set {this._aid= value;}
        }

        [DataMember]
        public int sid
        {
            get {return _sid;}
            set {this._sid= value;}
        }

        [DataMember]
        public int recordRows
        {
            get {return _recordRows;}
            set {this._recordRows= value;}
        }

        /// <summary>
        /// "True" gives the registration pages the regColorcode background ("#AARRGGBB").
        /// </summary>
        [DataMember]
        public string regBackColorAct
        {
            get {return _regBackColorAct;}
            set {this._regBackColorAct = value;}
        }

        [DataMember]
        public string regColorcode
        {
            get {return _regColorcode;}
            set {this._regColorcode = value;}
        }
        
       }

}
