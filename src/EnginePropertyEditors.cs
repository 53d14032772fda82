/*
 * Property grid editors and a converter for the USI option types. Check values are painted as a
 * flat check box. Spin values are edited in a drop-down NumericUpDown bounded by the descriptor's
 * Min and Max. Combo values are limited to the descriptor's strings, and file names are picked
 * with an open file dialog. The spin editor and the combo converter both depend on the grid's
 * property descriptor being an EnginePropertyDescriptor.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ShogiGUI
{
    /// <summary>
    /// check オプションをチェックボックスで表示するエディタ (値はダブルクリックで切り替え)
    /// </summary>
    public class CheckBoxInPropertyGridEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // Only a boxed true draws checked. A false or a non-bool value draws an empty flat
            // box.
            ControlPaint.DrawCheckBox(e.Graphics, e.Bounds, (e.Value is bool b && b) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
        }
    }

    /// <summary>
    /// spin オプションを最小・最大値つきの NumericUpDown で編集するエディタ
    /// </summary>
    public class NumericUpDownEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = (IWindowsFormsEditorService)provider?.GetService(typeof(IWindowsFormsEditorService));
            var desc = context?.PropertyDescriptor as EnginePropertyDescriptor;
            // Without the editor service or the expected descriptor, the value is returned
            // unchanged and the grid keeps it.
            if (service == null || desc == null)
                return value;
            using (var num = new NumericUpDown { Minimum = desc.Min(), Maximum = desc.Max() })
            {
                // Out-of-range values are clamped before display. For example, with Min 0 and Max
                // 100, a stored 150 shows as 100.
                num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, (int)value));
                service.DropDownControl(num);
                // DropDownControl returns when the drop-down closes. The decimal is converted back
                // to int to match the option's type.
                return (int)num.Value;
            }
        }
    }

    /// <summary>
    /// combo オプションの候補を返すコンバータ
    /// </summary>
    public class ComboConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive means only the listed strings can be chosen; free text is not accepted.
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(((EnginePropertyDescriptor)context.PropertyDescriptor).GetComboStrings());
        }
    }

    /// <summary>
    /// filename オプションをファイルダイアログで選ぶエディタ
    /// </summary>
    public class FileNamePropertyEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // CheckFileExists is off so a file name that doesn't exist yet can be entered. A null
            // or non-string value starts with an empty name.
            using (var dlg = new OpenFileDialog { FileName = value as string ?? string.Empty, CheckFileExists = false })
            {
                // Cancelling keeps the previous value.
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : value;
            }
        }
    }
}
