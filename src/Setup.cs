using System.Windows.Media;

namespace MobiReader
{
    public class Setup
    {
        /// <summary>
        /// The registration pages' background: title.txt's regColorcode when regBackColorAct is "True",
        /// else white.
        /// </summary>
        public Color GetColor()
        {
            Title title = MainPage.GetTitleFile();
            if (title.regBackColorAct == "True")
            {
                return MobiThemeUtil.Create(title.regColorcode);
            }
            return Colors.White;
        }
    }
}
