// Stand-in for WPF's System.Windows.Media (PresentationCore), which Mono lacks:
// just the colours and the solid brush that ContentSkeleton.FrequencyBackground uses.
namespace System.Windows.Media
{
    public struct Color
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        internal Color(byte r, byte g, byte b)
        {
            A = 255;
            R = r;
            G = g;
            B = b;
        }
    }

    public static class Colors
    {
        public static Color White { get { return new Color(255, 255, 255); } }

        public static Color LightGreen { get { return new Color(144, 238, 144); } }

        public static Color LightCoral { get { return new Color(240, 128, 128); } }
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
