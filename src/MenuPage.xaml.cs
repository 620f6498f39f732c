/*
 * Builds and drives a collapsible, category-grouped menu list. getMenu fetches menu data for a
 * language, then loadMenu either replaces the stored local copy with the fetched data when its
 * status is true, or falls back to the stored copy, and finally rebuilds Categories as one empty
 * group per distinct category and binds it to listView. HeaderSelectedCommand fills the tapped
 * group with its items from the menu field and empties every other group, so at most one group
 * shows items at a time. The loading dialog is hidden only after loadMenu returns.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using torderex.edu.lb.listview;

namespace torderex.edu.lb
{

    public partial class MenuPage : ContentPage
    {
        public int currentlangauge;
        public Image CurrentMenuImage;
        public static ConnectionManager c = new ConnectionManager();
        public ObservableCollection<Grouping<SelectCategory, Menuitem>> Categories { get; set; }
        public ListView ListView { get { return listView; } }
        public Menuitem[] listofmenus;
        public Category[] listofcategory;
        public LocalDatabase db = new LocalDatabase(c.getConnection());
        DynamicMenuData menu = new DynamicMenuData();
        public Converter convo = new Converter();
        public MenuPage()
        {
            InitializeComponent();
            copyrightversion.Text = Constants.copyrightversion;
            copyrightversion.TextColor = Color.White;
            SchoolName.Text = Constants.SchoolName;
            SchoolNameSub.Text = Constants.SchoolNameSub;
            SchoolName.TextColor = Color.White;


        }

        /// <summary>
        /// Linear search over listofmenus that stops at the first matching ItemId by pushing i to
        /// the end. With no match it returns a new empty Menuitem rather than null. loadMenu must
        /// have set listofmenus first.
        /// </summary>
        public Menuitem getMenuItembyId(int id)
        {
            Menuitem found = new Menuitem();
            for (int i = 0; i < listofmenus.Count();i++)
            {
                if (id==listofmenus[i].ItemId)
                {
                    found = listofmenus[i];
                    i = listofmenus.Count();
                }
            }
            return found;
        }
        public void HeaderSelectedCommand(object sender, EventArgs e)
        {
            var category = (SelectCategory)((TappedEventArgs)e).Parameter;
            category.Selected = !category.Selected;
            int categoryid = category.Category.CategoryId;
           
            // Indexes by CategoryId - 1, so group positions must line up with ids starting at 1;
            // for example, id 3 maps to Categories[2].
            Grouping<SelectCategory, Menuitem> SelectedGroup = Categories[categoryid -1];
            var headerImage = ((ContentView)sender).FindByName<Image>("HeaderImage");

            // Only one header image is tracked, and the previous header's arrow is reset before
            // the newly tapped one replaces it.
            if (CurrentMenuImage == null)
            {
                CurrentMenuImage = headerImage;
            }
            else
            {
                CurrentMenuImage.Source = "arrowright.png";
                CurrentMenuImage = headerImage;

            }

            if (SelectedGroup.Key.Selected)
            {
                // Items come from the menu field rather than listofmenus, and inserting at
                // increasing positions keeps them in their DataItems order.
                var selectedCategoryItems = menu.DataItems.Where(i => i.Category.CategoryId == SelectedGroup.Key.Category.CategoryId).ToList();
                var count = 0;
                foreach (var menuItem in selectedCategoryItems)
                {
                    SelectedGroup.Insert(count, menuItem);
                    count++;


                }
                SelectedGroup.Key.Category.IconSource = "arrowrightdown.png";
                headerImage.Source = "arrowrightdown.png";
            }
            else
            {
                SelectedGroup.Clear();
                SelectedGroup.Key.Category.IconSource = "arrowright.png";
                headerImage.Source = "arrowright.png";
            }
            // Every other group is emptied and unselected, which keeps at most one group expanded.
            for (int i = 0; i < Categories.Count(); i++)
            {
                if (i != (categoryid - 1))
                {
                    Grouping<SelectCategory, Menuitem> _group = Categories[i];
                    _group.Clear();
                    _group.Key.Selected = false;
                    _group.Key.Category.IconSource = "arrowright.png";


                }

            }


        }
        public void loadMenustarter(int lang)
        {
            currentlangauge = lang;
            getMenu(lang);
        }
        /// <summary>
        /// Because this is async void, loadMenustarter returns before the data arrives.
        /// </summary>
        public async void getMenu(int lang)
        {
            // This local shadows the menu field, and loadMenu decides whether the field gets
            // replaced.
            DynamicMenuData menu = await Core.GetMenu(lang);
            loadMenu(menu, lang);
            HideLoading();
        }

        public void loadMenu(DynamicMenuData m, int lang)
        {
            currentlangauge = lang;
            try
            {
                List<CategoryLocal> _tempcategories;
                // On success the stored rows for this language are deleted and then re-saved from
                // the fetched arrays, so the local copy mirrors the latest fetched data.
                if (m.status == true)
                {
                    menu = m;
                    List<MenuitemLocal> _oldlocalmenuitems = db.Getmenuitems(lang);
                    _tempcategories = db.GetCategories(lang);
                    foreach(MenuitemLocal item in _oldlocalmenuitems)
                    {
                        db.DeleteMenuItem(item.AutoId);
                    }
                    foreach(CategoryLocal item in _tempcategories)
                    {
                        db.DeleteCategory(item.AutoId);
                    }

                    listofmenus = m.DataItems.ToArray();
                    listofcategory = m.CategoryItems.ToArray();

                    List<MenuitemLocal> _tempmenus = convo.ConvertToLocalMenuitem(listofmenus, lang);
                    _tempcategories = convo.ConvertToLocalCategory(listofcategory, lang);

                    foreach (MenuitemLocal item in _tempmenus)
                    {
                        db.SaveMenuItem(item);
                    }
                    foreach (CategoryLocal item in _tempcategories)
                    {
                        db.SaveCategories(item);
                    }


                }
                else
                {
                    // Fallback path that rebuilds the arrays from local rows; m is adopted as menu
                    // only if both lists are non-empty, otherwise menu keeps its previous value.
                    List<CategoryLocal> _localcategories = db.GetCategories(lang);
                    listofcategory = convo.ConvertToCategory(_localcategories);
                    List<MenuitemLocal> _localitems = db.Getmenuitems(lang);
                    listofmenus = convo.ConvertToMenuItem(_localitems, _localcategories);
                    if (listofmenus.Count() > 0 && listofcategory.Count() > 0)
                    {
                        m.DataItems = listofmenus;
                        m.CategoryItems = listofcategory;
                       
                        m.status = true;
                        m.error = "data from local ok";
                        menu = m;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and swallowed, so the grouping below still runs on
                // whatever menu currently holds.
                Reporter.ReportError(ex, "MenuPage");
                
            }


           
            Categories = new ObservableCollection<Grouping<SelectCategory, Menuitem>>();
            // Yields one SelectCategory per distinct CategoryId, taken from the first item of that
            // category, in order of first appearance; for example, items with ids 2, 1, 2 give
            // groups for 2 and then 1.
            var groups = menu.DataItems.Select(x => new SelectCategory { Category = x.Category, Selected = false }).GroupBy(sc => new { sc.Category.CategoryId }).Select(g => g.First());
            foreach (SelectCategory selectCategory in groups.ToList())
            {

                // Groups start empty and unselected, and HeaderSelectedCommand fills them on tap.
                Categories.Add(new Grouping<SelectCategory, Menuitem>(selectCategory, new List<Menuitem>()));
            }
            
            listView.ItemsSource = Categories;
        }
        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();

        }
    }
}
