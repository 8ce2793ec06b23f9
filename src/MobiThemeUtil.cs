/*
 * Chooses brushes and backgrounds for a page from a theme name and the Title settings. The theme
 * comes from the "theme" application setting and defaults to "custom". Under "custom", colours are
 * parsed from Title strings with Create. Otherwise black or white is chosen by GetSystemTheme,
 * which reads the phone's background brush. DecoratePage applies these choices to a page's header
 * grid, header text, list and root grid.
 */
using System;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using System.Collections.Generic;

namespace MobiReader
{
    public class MobiThemeUtil
    {
        public static readonly Color LightThemeBackground = Color.FromArgb(255, 255, 255, 255);
        public static readonly Color DarkThemeBackground = Color.FromArgb(255, 0, 0, 0);
        /// <summary>
        /// The header grid background is set for every theme, but the header text, list foreground
        /// and background image change only under "custom". A null listBox or layoutRoot is
        /// skipped. theme and textGrid must be non-null, and dataBlock must be non-null under
        /// "custom".
        /// </summary>
        public static void DecoratePage(Grid textGrid, TextBlock dataBlock, ListBox listBox, string theme, Title title, Grid layoutRoot)
        {
            textGrid.Background = GetTextGridBackGroundColor(theme, title);

            if (theme.Equals("custom"))
            {
                dataBlock.Foreground = GetTextGridTextColor(theme, title);
                if (listBox != null)
                {
                    listBox.Foreground = GetListColor(theme, title);
                }
                if (layoutRoot != null)
                {
                    // The image is loaded from a relative path in the app's content.
                    BitmapImage bitmap = new BitmapImage(new System.Uri("html/backgroundweb.png", UriKind.Relative));
                    ImageBrush backgroundImage = new ImageBrush
                    {
                        ImageSource = bitmap
                    };

                    layoutRoot.Background = backgroundImage;
                }
            }


        }

        public static string GetTheme()
        {
           try
           {
            // Only a missing key falls back to "custom"; a stored value is returned as it is.
            return (string)IsolatedStorageSettings.ApplicationSettings["theme"];
           }
           catch (KeyNotFoundException)
           {
               return "custom";
           }
        }

        public static SolidColorBrush GetListColor(string theme, Title _title)
        {

            SolidColorBrush foregroundColor;

            if (theme.Equals("custom"))
            {
                foregroundColor = new SolidColorBrush(MobiThemeUtil.Create(_title.textColor));
            }
            else if ((GetSystemTheme()).Equals("light"))
            {
                foregroundColor = new SolidColorBrush(Colors.Black);

            }
            else
            {
                foregroundColor = new SolidColorBrush(Colors.White);
            }

            return foregroundColor;
        }


        /// <summary>
        /// Parses "#AARRGGBB": the first character is skipped and each following pair is read as
        /// hex. Example: "#FF336699" gives alpha 255, red 51, green 102 and blue 153. Input shorter
        /// than nine characters throws ArgumentOutOfRangeException, and a non-hex pair throws
        /// FormatException.
        /// </summary>
        public static Color Create(string colorIn)
        {
            byte alpha = Convert.ToByte(colorIn.Substring(1, 2), 16);
            byte red = Convert.ToByte(colorIn.Substring(3, 2), 16);
            byte green = Convert.ToByte(colorIn.Substring(5, 2), 16);
            byte blue = Convert.ToByte(colorIn.Substring(7, 2), 16);
            return Color.FromArgb(alpha, red, green, blue);
        }

        public static SolidColorBrush GetTextGridBackGroundColor(string theme, Title _title)
        {

            SolidColorBrush backgroundColor;
            if (theme.Equals("custom"))
            {
                backgroundColor = new SolidColorBrush(Create(_title.bannerBackgroundColor));

            }
            else if ((GetSystemTheme()).Equals("light"))
            {
                // Outside "custom", the header has a black background with white text under the
                // light system theme, and the reverse under the dark one.
                backgroundColor = new SolidColorBrush(Colors.Black);

            }
            else
            {
                backgroundColor = new SolidColorBrush(Colors.White);
            }

            return backgroundColor;
        }

        public static SolidColorBrush GetTextGridTextColor(string theme, Title _title)
        {

            SolidColorBrush foregroundColor;
            if (theme.Equals("custom"))
            {
                foregroundColor = new SolidColorBrush(Create(_title.bannerTextColor));

            }
            else if ((GetSystemTheme()).Equals("light"))
            {
                foregroundColor = new SolidColorBrush(Colors.White);

            }
            else
            {
                foregroundColor = new SolidColorBrush(Colors.Black);
            }

            return foregroundColor;
        }

        public static string GetSystemTheme()
        {
            // Any brush other than opaque white, and a missing or non-solid brush, counts as
            // "black".
            SolidColorBrush backgroundBr = Application.Current.Resources["PhoneBackgroundBrush"] as SolidColorBrush;
            if (backgroundBr != null
                && backgroundBr.Color == LightThemeBackground)
            {
                return "light";
            }
            else
            {
                return "black";
            }
        }

    }
}
