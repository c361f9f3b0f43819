using System.Windows;

namespace ConverterProject
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public partial class ContactUS : Window
    {
        public ContactUS()
        {
            InitializeComponent();
        }
    }
}
