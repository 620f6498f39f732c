using torderex.edu.lb.listview;

namespace torderex.edu.lb
{
    /// <summary>
    /// Same page as Departement (its layout comes from Departement.xaml); only the menu item, and
    /// so its page ids, differ.
    /// </summary>
    public partial class SecondDepartment : Departement
    {
        public SecondDepartment(Menuitem item, string param) : base(item, param)
        {
        }
    }
}
