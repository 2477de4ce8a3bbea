/*
 * Lets a Color pass through XmlSerializer as two attributes: Web holds the HTML form of the RGB
 * part, and Alpha holds the opacity and is written only when below 255. Implicit conversions let
 * it stand in for Color in both directions.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace IxteVex
{
    public class XmlColor
    {
        private Color color_ = Color.Black;
        public XmlColor() { }
        public XmlColor(Color c)
        {
            color_ = c;
        }

        public Color ToColor()
        {
            return color_;
        }

        public void FromColor(Color c)
        {
            color_ = c;
        }

        public static implicit operator Color(XmlColor x)
        {
            return x.ToColor();
        }

        public static implicit operator XmlColor(Color c)
        {
            return new XmlColor(c);
        }

        [XmlAttribute]
        public string Web
        {
            get
            {
                return ColorTranslator.ToHtml(color_);
            }
            set
            {
                try
                {
                    // Keeps the current alpha, while the Alpha setter keeps the RGB, so both
                    // attribute orders give the same color: Web #FF0000 with Alpha 128 is red at
                    // alpha 128. Text that fails to parse yields opaque black.
                    if (this.Alpha == 255)
                        color_ = ColorTranslator.FromHtml(value);
                    else
                        color_ = Color.FromArgb(this.Alpha, ColorTranslator.FromHtml(value));
                }
                catch (Exception)
                {
                    color_ = Color.Black;
                }
            }
        }

        [XmlAttribute]
        public byte Alpha
        {
            get
            {
                return color_.A;
            }
            set
            {
                if (value != color_.A)
                    color_ = Color.FromArgb(value, color_);
            }
        }

        public bool ShouldSerializeAlpha()
        {
            return Alpha < 255;
        }
    }
}
