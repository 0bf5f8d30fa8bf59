/*
 * Converts between enum values and an attribute of type T placed on the enum's fields, and
 * otherwise behaves as EnumConverter. To convert to T, the value's name locates its field by
 * reflection, and the first T attribute on that field is returned. To convert from T, every public
 * field of the enum type is scanned, and the first one whose attribute compares equal is parsed
 * back into an enum value. The short overloads pass a null context and culture to the full
 * overrides.
 */
namespace Zalmetor.Interop.Utorrent.Implementation
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;

    /// <summary>
    /// Holds no state of its own beyond the enum type given to the base constructor, which EnumType
    /// then returns.
    /// </summary>
    internal class EnumFieldAttributeConverter<T> : EnumConverter
        where T : Attribute
    {
        public EnumFieldAttributeConverter(Type type)
            : base(type)
        {
        }

        public bool CanConvertFrom(Type sourceType)
        {
            return CanConvertFrom(null, sourceType);
        }

        public bool CanConvertTo(Type destinationType)
        {
            return CanConvertTo(null, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Matches only T itself; a type derived from T is not accepted here and goes to the
            // base check instead.
            if (sourceType == typeof (T))
            {
                return true;
            }

            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (T))
            {
                return true;
            }

            return base.CanConvertTo(context, destinationType);
        }

        public object ConvertFrom(object value)
        {
            return ConvertFrom(null, null, value);
        }

        public object ConvertTo(object value, Type destinationType)
        {
            return ConvertTo(null, null, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Reverse lookup only works for attribute types that implement IComparable<T>;
            // otherwise the base enum conversion is used.
            if (value is T && value is IComparable<T>)
            {
                return ConvertFromAttribute((T) value);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            Type valueType = value.GetType();
            // Only values of this exact enum type convert to the attribute; everything else falls
            // back to EnumConverter.
            if (valueType == this.EnumType && destinationType == typeof (T))
            {
                return ConvertToAttribute(value);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        private object ConvertFromAttribute(T attribute)
        {
            // GetFields returns the enum's public fields, including the instance field that stores
            // the underlying number; GetAttribute skips that one because its type is not an enum.
            FieldInfo[] fields = this.EnumType.GetFields();

            foreach (FieldInfo field in fields)
            {
                T fieldAttribute = GetAttribute(field);
                if (fieldAttribute != null)
                {
                    IComparable<T> comparable = fieldAttribute as IComparable<T>;
                    // The field's own attribute does the comparing, so its CompareTo decides what
                    // counts as equal to the incoming attribute.
                    if (comparable != null && comparable.CompareTo(attribute) == 0)
                    {
                        // Returns the first field whose attribute compares equal; duplicated
                        // commands resolve to the earlier field.
                        return Enum.Parse(this.EnumType, field.Name, false);
                    }
                }
            }

            return null;
        }

        private object ConvertToAttribute(object value)
        {
            Type type = value.GetType();
            if (!type.IsEnum)
            {
                return null;
            }

            // The field is found by the member's name; for example, Action.List resolves to the
            // field named List. A value with no named member makes GetName return null, and
            // GetField then throws ArgumentNullException.
            FieldInfo field = type.GetField(Enum.GetName(this.EnumType, value));
            return GetAttribute(field);
        }

        private T GetAttribute(FieldInfo enumField)
        {
            if (enumField == null || !enumField.FieldType.IsEnum)
            {
                return default(T);
            }

            // Returns the first attribute found, or null when the field carries none.
            T[] attributes = enumField.GetCustomAttributes(typeof (T), false) as T[];
            if (attributes == null || attributes.Length == 0)
            {
                return default(T);
            }

            return attributes[0];
        }
    }
}
