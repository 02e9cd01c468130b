/*
 * Holds a color as alpha, hue in degrees, and saturation and value as fractions, and converts it
 * to and from a WPF Color. Each property setter turns NaN into 0, passes A, S and V through
 * Util.lim with bounds 0 and 1, and wraps H by whole turns; the constructors write through those
 * setters. The Color constructor and ToColor do the RGB/HSV conversion, and the implicit operators
 * and the Hsv-to-Color equality both rely on them. Hsv equality compares the four stored doubles
 * exactly, and CompareTo folds the four differences into one int.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;

namespace BRINOFEN.Common
{
    public struct Hsv : IComparable<Hsv>
    {
        private double a, h, s, v;

        public double A
        {
            get
            {
                return this.a;
            }

            set
            {
                if (double.IsNaN(value))
                    value = 0;

                this.a = Util.lim(0.0, 1.0, value);
            }
        }

        public double H
        {
            get
            {
                return this.h;
            }

            set
            {
                if (double.IsNaN(value))
                    value = 0;

                // Shifts by whole turns until the value lies within 0 to 360, keeping 360 itself:
                // 725 becomes 365 and then 5, and -30 becomes 330. ToColor treats 360 as 0.
                if (value > 360.0)
                    for (; value > 360.0; value -= 360.0) ;
                else if (value < 0.0)
                    for (; value < 0.0; value += 360.0) ;

                this.h = value;
            }
        }

        public double S
        {
            get
            {
                return this.s;
            }

            set
            {
                if (double.IsNaN(value))
                    value = 0;

                this.s = Util.lim(0.0, 1.0, value);
            }
        }

        public double V
        {
            get
            {
                return this.v;
            }

            set
            {
                if (double.IsNaN(value))
                    value = 0;

                this.v = Util.lim(0.0, 1.0, value);
            }
        }

        public Hsv(double a, double h, double s, double v)
        {
            // A struct constructor must assign every field before it may call the property
            // setters, so defaults are stored first and then overwritten through the setters,
            // which apply NaN handling and the limits.
            this.a = 1.0;
            this.h = 0.0;
            this.s = 0.0;
            this.v = 0.0;

            this.A = a;
            this.H = h;
            this.S = s;
            this.V = v;
        }

        public Hsv(double h, double s, double v)
            : this(1.0, h, s, v)
        {
        }

        public Hsv(Color color)
            : this(1.0, 0.0, 0.0, 0.0)
        {
            if (color.R == 0 && color.G == 0 && color.B == 0)
            {
                // If color is black, calculate saturation and value as usual, then return.
                // Using rgb_to_hsv yields erroneous result 'hue = 180'.

                this.A = color.A / 255.0;
                this.H = 0.0;
                this.S = 0.0;
                this.V = 0.0;
            }
            else
            {
                // Example: Color (255, 128, 0) gives r 1, g about 0.502 and b 0; max is r with g
                // >= b, so hue is 60 * 0.502 / 1, about 30.1, saturation is 1 - 0 / 1 = 1, and
                // value is 1.
                double r = color.R / 255.0;
                double g = color.G / 255.0;
                double b = color.B / 255.0;

                double max = Util.max(r, g, b);
                double min = Util.min(r, g, b);

                // The branch is picked by which channel equals max; when two channels tie for max,
                // the first matching branch wins, red before green before blue.
                double hue = 0.0;
                double saturation = 0.0;
                double value = max;

                // Compute H.

                if (max == r && g >= b)
                    hue = 60.0 * (g - b) / (max - min);
                else if (max == r && g < b)
                    hue = 60.0 * (g - b) / (max - min) + 360;
                else if (max == g)
                    hue = 60.0 * (b - r) / (max - min) + 120.0;
                else if (max == b)
                    hue = 60.0 * (r - g) / (max - min) + 240.0;

                // Compute S.

                saturation = (max == 0.0) ? 0.0 : 1.0 - min / max;

                this.A = color.A / 255.0;
                this.H = hue;
                this.S = saturation;
                this.V = value;
            }
        }

        public Color ToColor()
        {
            double h = this.h / 360.0; // Prepare hue for use in switch statement.
            double s = this.s;
            double v = this.v;

            // Alpha is truncated by the cast rather than rounded, so an A of 0.999 gives 254; the
            // color channels below use Math.Round.
            byte a = (byte)(this.a * 255.0);
            byte r = 0, g = 0, b = 0;

            // With no saturation the hue has no effect, and all three channels get the same grey
            // level from V.
            if (s <= 0.0)
            {
                byte n = (byte)(v * 255.0);
                b = g = r = n;
            }
            else
            {
                // A hue of 360, the only value the H setter leaves at a full turn, is mapped to 0
                // so that i stays within 0 to 5.
                if (h >= 1.0)
                    h = 0.0;

                // Example: H 90, S 1, V 1 gives h 1.5 and i 1; v_1 is 0, v_2 and v_3 are both
                // Math.Round(127.5) = 128, so case 1 yields RGB (128, 255, 0).
                h = 6.0 * h;
                int i = (int)Math.Floor(h);
                byte v_1 = (byte)Math.Round(255.0 * v * (1.0 - s));
                byte v_2 = (byte)Math.Round(255.0 * v * (1.0 - s * (h - i)));
                byte v_3 = (byte)Math.Round(255.0 * v * (1.0 - s * (1.0 - (h - i))));
                byte n = (byte)Math.Round(255.0 * v);

                switch (i)
                {
                    case 0:
                        r = n;
                        g = v_3;
                        b = v_1;
                        break;

                    case 1:
                        r = v_2;
                        g = n;
                        b = v_1;
                        break;

                    case 2:
                        r = v_1;
                        g = n;
                        b = v_3;
                        break;

                    case 3:
                        r = v_1;
                        g = v_2;
                        b = n;
                        break;

                    case 4:
                        r = v_3;
                        g = v_1;
                        b = n;
                        break;

                    case 5:
                        r = n;
                        g = v_1;
                        b = v_2;
                        break;

                    default:
                        break;
                }
            }

            return Color.FromArgb(a, r, g, b);
        }

        public void ChangeHue(double val)
        {
            // Amounts with a magnitude above 1 are read as being on a 0 to 255 scale and divided
            // by 255, so 51 adds 0.2; smaller amounts are added unchanged. ChangeSaturation and
            // ChangeValue follow the same rule, and the setter then wraps or limits the sum.
            if (Math.Abs(val) > 1.0)
                val /= 255.0;

            this.H += val;
        }

        public void ChangeSaturation(double val)
        {
            if (Math.Abs(val) > 1.0)
                val /= 255.0;

            this.S += val;
        }

        public void ChangeValue(double val)
        {
            if (Math.Abs(val) > 1.0)
                val /= 255.0;

            this.V += val;
        }

        public static bool operator ==(Hsv lhs, Hsv rhs)
        {
            // Compares the stored doubles exactly, so two values that map to the same Color can
            // still be unequal here.
            return lhs.a == rhs.a && lhs.h == rhs.h && lhs.s == rhs.s && lhs.v == rhs.v;
        }

        public static bool operator !=(Hsv lhs, Hsv rhs)
        {
            return !(lhs == rhs);
        }

        public static bool operator ==(Hsv lhs, Color rhs)
        {
            // Compares after conversion to Color, so any Hsv whose channels round to that Color's
            // bytes counts as equal to it.
            return (lhs.ToColor() == rhs);
        }

        public static bool operator !=(Hsv lhs, Color rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            // Only a boxed Hsv can match; a boxed Color returns false even though == with a Color
            // exists.
            return ((obj != null && obj is Hsv) ? (this == (Hsv)obj) : false);
        }

        public override int GetHashCode()
        {
            return this.a.GetHashCode() ^ this.h.GetHashCode() ^ this.s.GetHashCode() ^ this.v.GetHashCode();
        }

        public static implicit operator Color(Hsv hsv)
        {
            return hsv.ToColor();
        }

        public static implicit operator Hsv(Color color)
        {
            return new Hsv(color);
        }

        #region IComparable<Hsv> Members and HsvComparer class

        public int CompareTo(Hsv other)
        {
            // The alpha difference is scaled to 0 to 255 units and truncated to an int. The result
            // weights alpha by 360*255*255, hue and saturation by 255*255 and value by 255, and is
            // then truncated to int.
            int dA = (int)(this.a * 255.0 - other.a * 255.0);
            double dH = this.h - other.h;
            double dS = this.s - other.s;
            double dV = this.v - other.v;
            return (int)(((dA * 360 + dH + dS) * 255 + dV) * 255);
        }

        public class HsvComparer : IComparer<Hsv>
        {
            /// <summary>
            /// This is an explicit interface implementation, so Compare can be reached only through
            /// an IComparer&lt;Hsv&gt; reference, such as one passed to a sort. It defers to
            /// CompareTo.
            /// </summary>
            int IComparer<Hsv>.Compare(Hsv x, Hsv y)
            {
                return x.CompareTo(y);
            }
        }

        #endregion
    }
}
