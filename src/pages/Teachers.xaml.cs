using torderex.edu.lb.listview;

namespace torderex.edu.lb
{
    /// <summary>
    /// Same directory as Administration (its layout comes from Administration.xaml); the menu
    /// item's "SaffCat=" picks the teachers' categories.
    /// </summary>
    public partial class Teachers : Administration
    {
        public Teachers(Menuitem item, string param) : base(item, param)
        {
        }
    }
}
