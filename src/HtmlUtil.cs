namespace MobiReader
{
    /// <summary>
    /// The frame of the HTML pages that Data and Settings write to isolated storage.
    /// </summary>
    public class HtmlUtil
    {
        public const string EndHtml = "</body></html>";

        /// <summary>
        /// The "custom" theme takes the text colour of title.txt ("#AARRGGBB", shown as "#RRGGBB") over
        /// html/backgroundweb.png; any other theme follows the phone's light or dark theme.
        /// </summary>
        public static string GetHtmlHead(string theme, int fontSizePixels, string fontFace, string textColor)
        {
            string colors;
            if (theme.Equals("custom"))
            {
                colors = "color:#" + textColor.Substring(3, 6) + ";background-image:url(backgroundweb.png);";
            }
            else if (MobiThemeUtil.GetSystemTheme().Equals("light"))
            {
                colors = "color:#000000;background-color:#FFFFFF;";
            }
            else
            {
                colors = "color:#FFFFFF;background-color:#000000;";
            }
            return "<html><head><meta name=\"viewport\" content=\"width=device-width\"/></head>"
                   + "<body style=\"font-size:" + fontSizePixels + "px;font-family:" + fontFace + ";" + colors + "\">";
        }
    }
}
