/*
 * Shows one named parameter row whose editor depends on its type: a read-only text box with a
 * color swatch and button for Color, an editable text box for Number, or a drop-down list for
 * Option. The editors share one spot in the layout, and the constructor brings the needed ones to
 * the front. User edits are reported through UpdateParam with the type, this control, the name,
 * the value and the index. SetColor updates the display without raising it.
 */
using LedControl;
using System;
using System.Windows.Forms;
using System.Drawing;


namespace LedControlSystem
{
    public partial class MovieBackgroundParam : UserControl
    {
        public event MovieBackgroundEvent UpdateParam;

        private MovieBackgroundParamType ParamType;
        private int paramIndex;
        private bool isLoad = false;
        /// <summary>
        /// Option values split on '^': element 0 is the current choice and the rest are the listed
        /// choices.
        /// </summary>
        private string[] Options;
        public MovieBackgroundParam(MovieBackgroundParamType pType, string pName, string pValue, int pParamIndex)
        {
            this.ParamType = pType;
            this.paramIndex = pParamIndex;
            InitializeComponent();
            if (pType == MovieBackgroundParamType.Color)
            {
                textBox_Value.BringToFront();
                pictureBox_Color.BringToFront();
                pictureBox_Button.BringToFront();
                // The two leading spaces move the text past the swatch, which sits over the box's
                // left edge.
                textBox_Value.Text = "  "+pValue;
                textBox_Value.ReadOnly = true;
            }
            if (pType == MovieBackgroundParamType.Number)
            {
                textBox_Value.BringToFront();
                textBox_Value.Text = pValue;
            }
            if (pType == MovieBackgroundParamType.Option)
            {
                comboBox1.BringToFront();
                Options = pValue.Split('^');
                // Starting at 1 keeps the current choice from being listed twice; for example,
                // "B^A^B^C" lists A, B and C and shows B.
                for (int i = 1; i < Options.Length; i++)
                {
                    comboBox1.Items.Add(Options[i]);
                }
                comboBox1.Text = Options[0];
                // Subscribing after the initial text is set keeps that setup from raising
                // UpdateParam.
                comboBox1.SelectedValueChanged += comboBox1_SelectedValueChanged;
            }
            this.textBox_Name.Text = pName;
            // Handlers are attached after the value text is set, so building the row reports
            // nothing.
            this.textBox_Value.LostFocus += textBox_Value_LostFocus;
            this.textBox_Value.MouseClick += textBox_Value_MouseClick;
            textBox_Value.TextChanged += textBox_Value_TextChanged;
        }
        void comboBox1_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateParam(ParamType,this, this.textBox_Name.Text,getOptionValue(),this.paramIndex);
        }

        /// <summary>
        /// Writes the current choice into slot 0 and joins the parts again with '^'; from
        /// "B^A^B^C", choosing C gives "C^A^B^C".
        /// </summary>
        private string getOptionValue()
        {
            Options[0] = comboBox1.Text;
            string value = "";
            for (int i = 0; i < Options.Length; i++)
            {
                if (i == Options.Length - 1)
                {
                    value += Options[i];
                }
                else
                {
                    value += Options[i] + "^";
                }
            }
            return value;
        }

        public void SetColor(Color pColor)
        {
            // isLoad makes the TextChanged handler return early while the text is set here.
            this.isLoad = true;
            this.textBox_Value.Text = "  "+formAnimationNew.GetColorRGBOnlyColor(pColor);
            this.pictureBox_Color.BackColor = pColor;
            this.isLoad = false;
        }

        void textBox_Value_TextChanged(object sender, EventArgs e)
        {
            if (isLoad)
            {
                return;
            }
            TextBox tb = (TextBox)sender;
            // Only changes made while the box has focus are reported.
            if (!tb.Focused)
            {
                return;
            }
            UpdateParam(ParamType, this, this.textBox_Name.Text, this.textBox_Value.Text, this.paramIndex);
        }

        void textBox_Value_MouseClick(object sender, MouseEventArgs e)
        {
            this.pictureBox_Button.Visible = true;
        }

        void textBox_Value_LostFocus(object sender, EventArgs e)
        {
            this.pictureBox_Button.Visible = false;
        }

        private void pictureBox_Button_Click(object sender, EventArgs e)
        {
            // Reports the current text even when it has not changed.
            this.UpdateParam(this.ParamType, this, this.textBox_Name.Text, this.textBox_Value.Text, this.paramIndex);
        }
    }
}
