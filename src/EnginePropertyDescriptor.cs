/*
 * Exposes a USI engine's options to a Windows Forms property grid as dynamic properties.
 * EnginePropertyGridAdapter hands most descriptor queries to TypeDescriptor. For property listing,
 * it builds one EnginePropertyDescriptor for each non-button option in the attribute dictionary.
 * Each descriptor reads and writes the values dictionary by the option's key, so grid edits land
 * in the dictionary given to the adapter's constructor. The descriptor picks its editor or
 * converter and its description text from the option type when it is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ShogiGUI.Properties;

namespace ShogiGUI
{
    public class EnginePropertyGridAdapter : ICustomTypeDescriptor
    {
        /// <summary>
        /// Maps each option key to its USIOption definition; the cast in GetProperties throws if
        /// any entry value is not a USIOption.
        /// </summary>
        private ListDictionary optionAttributes;
        /// <summary>
        /// Current option values keyed like optionAttributes; this same reference is passed to
        /// every descriptor, so all edits are shared through it.
        /// </summary>
        private ListDictionary optionValues;
        public EnginePropertyGridAdapter(ListDictionary attributes, ListDictionary values)
        {
            this.optionAttributes = attributes;
            this.optionValues = values;
        }

        #region ICustomTypeDescriptor member

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Descriptors ignore the component argument and use their own dictionary, so returning the
        /// adapter itself is enough.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            // No default property, so the grid has no property marked as the default.
            return null;
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Passes an empty filter, which the other overload ignores anyway.
            return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

            // The collection keeps the ListDictionary's enumeration order.
            foreach(DictionaryEntry d in optionAttributes)
            {
                USIOption o = (USIOption)d.Value;
                // Button options are left out, so they never get a descriptor or a grid row.
                if (o.Type == USIOptionType.BUTTON)
                    continue;
                PropertyDescriptor p = new EnginePropertyDescriptor(d.Key, o, optionValues);
                properties.Add(p);
            }
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        #endregion

    }
    public class EnginePropertyDescriptor : PropertyDescriptor
    {
        private USIOption engineOption;
        private ListDictionary engineSettings;
        private object key;
        /// <summary>
        /// The key's text becomes the property name; attributes start empty and are set through
        /// AttributeArray at the end of the constructor.
        /// </summary>
        internal EnginePropertyDescriptor(object key, USIOption option, ListDictionary settings) :
            base(key.ToString(), null)
        {
            engineOption = option;
            engineSettings = settings;
            this.key = key;
            var atts = new List<Attribute>();
            string desc = "";

            switch (engineOption.Type)
            {
                case USIOptionType.CHECK:
                    atts.Add(new EditorAttribute(typeof(CheckBoxInPropertyGridEditor), typeof(UITypeEditor)));
                    // Casting the key to string throws if a key is not a string.
                    if ((string)this.key == "USI_Ponder")
                        desc = Resources.DescriptionPonder_Text;
                    else
                        desc = Resources.DescriptionCheck_Text;
                    // The description is built up with single spaces, e.g. base text, then the
                    // initial-value label, then the default value.
                    if (option.DefaultValue != null)
                        desc = desc + " " + Resources.InitialValue_Text + " " + option.DefaultValue.ToString();
                    break;
                case USIOptionType.SPIN:
                    atts.Add(new EditorAttribute(typeof(NumericUpDownEditor), typeof(UITypeEditor)));
                    if ((string)this.key == "USI_Hash")
                        desc = Resources.DescriptionHash_Text;
                    else
                        desc = Resources.DescriptionSpin_Text;
                    if (option.DefaultValue != null)
                        desc = desc + " " + Resources.InitialValue_Text + " " + option.DefaultValue.ToString();
                    USIOptionSpin o = (USIOptionSpin)option;
                    // int.MinValue and int.MaxValue mean no bound, so those limits are left out of
                    // the text.
                    if (o.Min != int.MinValue)
                        desc = desc + " " + Resources.MIN_Text + " " + o.Min.ToString();
                    if (o.Max != int.MaxValue)
                        desc = desc + " " + Resources.MAX_Text + " " + o.Max.ToString();
                    break;
                case USIOptionType.COMBO:
                    atts.Add(new TypeConverterAttribute(typeof(ComboConverter)));
                    desc = Resources.DescriptionCombo_Text;
                    if (option.DefaultValue != null)
                        desc = desc + " " + Resources.InitialValue_Text + " " + option.DefaultValue.ToString();
                    break;
                case USIOptionType.STRING:
                    desc = Resources.DescriptionString_Text;
                    // An empty string default adds nothing; the cast throws if the default is not
                    // a string.
                    if (option.DefaultValue != null && (string)option.DefaultValue != string.Empty)
                        desc = desc + " " + Resources.InitialValue_Text + " " + option.DefaultValue.ToString();
                    break;
                case USIOptionType.FILENAME:
                    atts.Add(new EditorAttribute(typeof(FileNamePropertyEditor), typeof(UITypeEditor)));
                    desc = Resources.DescriptionFIleName_Text;
                    if (option.DefaultValue != null && (string)option.DefaultValue != string.Empty)
                        desc = desc + " " + Resources.InitialValue_Text + " " + option.DefaultValue.ToString();
                    break;
            }
            // A description attribute is always added, so every row has one, even if it is empty.
            atts.Add(new DescriptionAttribute(desc));
            this.AttributeArray = atts.ToArray();
        }

        public override Type PropertyType
        {
            // The type comes from the stored value at run time, so a missing key or null value
            // throws here.
            get { return engineSettings[key].GetType(); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type ComponentType
        {
            get { return null; }
        }

        public override void SetValue(object component, object value)
        {
            if(engineOption.Type == USIOptionType.SPIN)
            {
                // Spin values are clamped to the option's range, e.g. with Min 1 and Max 1024,
                // 2000 is stored as 1024. The value must be a boxed int or the cast throws.
                int s = (int)value;
                if (s < Min())
                    s = Min();
                if (s > Max())
                    s = Max();
                engineSettings[this.key] = s;
                return;
            }
            engineSettings[this.key] = value;
        }

        public override object GetValue(object component)
        {
            return engineSettings[this.key];
        }

        /// <summary>
        /// Reset is offered when there is no default or the value differs from it. With a null
        /// default, ResetValue then does nothing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            bool canReset = true;
            // Equals on boxed values also compares their types, so an int default never equals a
            // stored long of the same number.
            if (engineOption.DefaultValue != null && engineOption.DefaultValue.Equals(engineSettings[this.key]))
                canReset = false;
            return canReset;
        }

        public override void ResetValue(object component)
        {
            if (engineOption.DefaultValue!=null)
                engineSettings[this.key] = engineOption.DefaultValue;
        }

        public override bool ShouldSerializeValue(object component)
        {
            bool shouldSerialize = true;
            // Every listed type uses the same test: a value equal to its default is not
            // serialized. Any other type keeps true.
            switch (engineOption.Type)
            {
                case USIOptionType.CHECK:
                case USIOptionType.SPIN:
                    if (engineOption.DefaultValue != null && engineOption.DefaultValue.Equals(engineSettings[this.key]))
                        shouldSerialize = false;
                    break;
                case USIOptionType.COMBO:
                    if (engineOption.DefaultValue != null && engineOption.DefaultValue.Equals(engineSettings[this.key]))
                        shouldSerialize = false;
                    break;
                case USIOptionType.STRING:
                    if (engineOption.DefaultValue != null && engineOption.DefaultValue.Equals(engineSettings[this.key]))
                        shouldSerialize = false;
                   break;
                case USIOptionType.FILENAME:
                    if (engineOption.DefaultValue != null && engineOption.DefaultValue.Equals(engineSettings[this.key]))
                        shouldSerialize = false;
                    break;
            }
            return shouldSerialize;
        }

        public string[] GetComboStrings()
        {
            // Only valid for combo options; any other option type makes the cast throw.
            return ((USIOptionCombo)engineOption).StringList.ToArray();
        }

        /// <summary>
        /// Min and Max cast to USIOptionSpin, so SetValue only calls them for SPIN options.
        /// </summary>
        public int Min()
        {
            return ((USIOptionSpin)engineOption).Min;
        }

        public int Max()
        {
            return ((USIOptionSpin)engineOption).Max;
        }
    }
}
