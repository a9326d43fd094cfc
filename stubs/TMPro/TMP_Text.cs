// Stand-in for TMPro.TMP_Text, the shared base of TextMeshPro's text components: the text,
// its tint and face colors, how many characters are visible, and SetText with TMP's
// numeric placeholders. There is no mesh; the host reads `text` to show it.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private Color32 m_FaceColor = new Color32(255, 255, 255, 255);

        public string text { get; set; } = string.Empty;

        // The material's face color, separate from the vertex color `color`.
        public Color32 faceColor
        {
            get { return m_FaceColor; }
            set { m_FaceColor = value; }
        }

        // Characters from this index on are hidden (TMP's default shows them all).
        public int maxVisibleCharacters { get; set; } = 99999;

        public void SetText(string format, float arg0)
        {
            text = FormatText(format, new float[] { arg0 });
        }

        public void SetText(string format, float arg0, float arg1)
        {
            text = FormatText(format, new float[] { arg0, arg1 });
        }

        // TMP's placeholders: "{i}" is argument i rounded to a whole number, "{i:n}" with a
        // digit count n gives n decimals, any other "{i:fmt}" is a .NET number format such
        // as "0.0". Text that is not a valid placeholder is copied as it is.
        private static string FormatText(string format, float[] args)
        {
            if (format == null)
                return null;
            StringBuilder result = new StringBuilder();
            int pos = 0;
            while (pos < format.Length)
            {
                int close = format[pos] == '{' ? format.IndexOf('}', pos) : -1;
                string value = close > pos ? FormatPlaceholder(format.Substring(pos + 1, close - pos - 1), args) : null;
                if (value == null)
                {
                    result.Append(format[pos]);
                    pos++;
                }
                else
                {
                    result.Append(value);
                    pos = close + 1;
                }
            }
            return result.ToString();
        }

        private static string FormatPlaceholder(string placeholder, float[] args)
        {
            string[] parts = placeholder.Split(new char[] { ':' }, 2);
            int index;
            if (!int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out index) || index >= args.Length)
                return null;
            float value = args[index];
            if (parts.Length == 1)
                return RoundedText(value, 0);
            int decimals;
            if (int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out decimals))
                return RoundedText(value, Math.Min(decimals, 9));
            return value.ToString(parts[1], CultureInfo.InvariantCulture);
        }

        private static string RoundedText(float value, int decimals)
        {
            double rounded = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
            return rounded.ToString("F" + decimals, CultureInfo.InvariantCulture);
        }
    }
}
