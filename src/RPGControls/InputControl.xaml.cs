using System.Windows.Controls;
using RPGHelper.Game.DTO;

namespace RPGControls
{
    /// <summary>
    /// Interaction logic for InputControl.xaml: the input's name and a text box for its value.
    /// </summary>
    public partial class InputControl : UserControl, IRPGInput
    {
        private readonly ActionInput actionInput;

        public InputControl(ActionInput actionInput)
        {
            InitializeComponent();
            this.actionInput = actionInput;
            this.InputLabel.Content = actionInput.Name;
        }

        public string InputName
        {
            get { return this.actionInput.Name; }
        }

        /// <summary>
        /// A number input gives an int, any other the trimmed text.
        /// </summary>
        public object Input
        {
            get
            {
                if (this.actionInput.Number)
                {
                    return int.Parse(this.InputText.Text);
                }

                return this.InputText.Text.Trim();
            }
        }

        /// <summary>
        /// A number input is valid when its text is a whole number, any other when it is not blank.
        /// </summary>
        public bool ValidInput
        {
            get
            {
                if (this.actionInput.Number)
                {
                    return int.TryParse(this.InputText.Text, out _);
                }

                return !string.IsNullOrWhiteSpace(this.InputText.Text);
            }
        }
    }
}
