// Stand-in for the Glide tweening library, which no package registry serves. It holds only the
// members that the project calls: Tween.TweenerImpl, the base of src/Glide/Tweener.cs, and
// GlideInfo, through which PropertyRectangleRef reads and writes a named member of a target.
using System;
using System.Reflection;

namespace Glide
{
    public class Tween
    {
        public class TweenerImpl
        {
        }
    }

    /// <summary>
    /// Gets and sets a property or field of a target by name.
    /// </summary>
    public class GlideInfo
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly object _target;
        private readonly PropertyInfo _property;
        private readonly FieldInfo _field;

        public GlideInfo(object target, string propertyName, bool writeRequired)
        {
            _target = target;
            var type = target.GetType();
            _property = type.GetProperty(propertyName, Flags);
            _field = _property == null ? type.GetField(propertyName, Flags) : null;

            if (_property == null && _field == null)
            {
                throw new MissingMemberException(type.FullName, propertyName);
            }

            if (writeRequired && (_property != null ? !_property.CanWrite : _field.IsInitOnly))
            {
                throw new ArgumentException(string.Format("{0} is not writable.", propertyName), "propertyName");
            }
        }

        public object Value
        {
            get { return _property != null ? _property.GetValue(_target) : _field.GetValue(_target); }
            set
            {
                if (_property != null)
                {
                    _property.SetValue(_target, value);
                }
                else
                {
                    _field.SetValue(_target, value);
                }
            }
        }
    }
}
