/*
 * Exposes a Rectangle-valued property of another object as separate X, Y, Width and Height
 * properties. It reads the rectangle once through Glide.GlideInfo and keeps the four values. Each
 * set writes a whole new Rectangle back, because Rectangle is a struct and changing a field of a
 * returned copy would not reach the target.
 */
namespace Raldavan.Game
{
    public class PropertyRectangleRef
    {
        public int X
        {
            get { return _x; }
            set { _x = value; OnUpdate(); }
        }

        public int Y
        {
            get { return _y; }
            set { _y = value; OnUpdate(); }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; OnUpdate(); }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; OnUpdate(); }
        }

        public PropertyRectangleRef(object target, string propertyName)
        {
            _target = target;
            _info = new Glide.GlideInfo(_target, propertyName, true);
            // Unboxing throws if the property does not hold a Rectangle.
            var rect = (Microsoft.Xna.Framework.Rectangle)_info.Value;
            _x = rect.X;
            _y = rect.Y;
            _width = rect.Width;
            _height = rect.Height;
        }

        private void OnUpdate()
        {
            // Writes all four cached values, so a change made to the property elsewhere after
            // construction is overwritten.
            _info.Value = new Microsoft.Xna.Framework.Rectangle(X, Y, Width, Height);
        }

        private object _target;
        private Glide.GlideInfo _info;
        private int _x;
        private int _y;
        private int _width;
        private int _height;
    }
}
