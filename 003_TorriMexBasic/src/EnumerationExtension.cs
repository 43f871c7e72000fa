/*
 * A XAML markup extension that turns an enum type into an array of EnumerationMember items. Each
 * item pairs a value with its DescriptionAttribute text or, if there is none, its name, so a list
 * control can bind to readable choices.
 */
using DalsaVo;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Markup;

namespace TorriMex.Basic
{
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            this.EnumType = enumType;
        }

        public Type EnumType
        {
            get { return this._enumType; }
            private set
            {
                if (this._enumType == value)
                    return;

                // A nullable enum type is unwrapped to its enum, so both forms are accepted; any
                // non-enum type throws ArgumentException.
                Type enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                // The underlying enum type is stored, so Enum.GetValues later receives an enum
                // type.
                this._enumType = enumType;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var enumValues = Enum.GetValues(EnumType);

            return (from object enumValue in enumValues
                    select new EnumerationMember
                           {
                               Value = enumValue,
                               Description = this.GetDescription(enumValue)
                           }).ToArray();
        }

        //将枚举值转换为 DescriptionAttribute中定义的描述
        private string GetDescription(object enumValue)
        {
            // This looks up the field named by the value. Enum.GetValues returns only declared
            // members, so the field exists for every value that ProvideValue passes in.
            var descriptionAttribute = this.EnumType
                .GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false)
                .FirstOrDefault() as DescriptionAttribute;

            return descriptionAttribute != null
                       ? descriptionAttribute.Description
                       : enumValue.ToString();
        }
    }
}
