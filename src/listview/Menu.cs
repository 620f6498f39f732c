/*
 * Builds the fixed side-menu catalogue: nine shared Category objects and, in a static constructor,
 * one observable list of Menuitem entries that each point at a Category and a page type. Each
 * entry sets only the field its target page reads (PageId, SubCategoryId, cycle or param), and the
 * rest keep their defaults. The list is built once, on first use of MenuData, and
 * MainPage.OnItemSelected turns a chosen entry back into a page by matching its TargetType.
 * Grouping pairs a key with a copied sequence of items, and SelectCategory pairs a Category with a
 * selection flag.
 */
namespace torderex.edu.lb.listview
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using torderex.edu.lb.pages;

    /// <summary>
    /// Static holder with no instances; all of its state is set up once by the static constructor
    /// and field initializers.
    /// </summary>
    public static class MenuData
    {
        /// <summary>
        /// Each Category is created once and shared by reference by every entry of its group, so
        /// all entries under one heading point at the same object. Static field initializers run
        /// before the static constructor body, so all nine are set by the time DataItems is filled.
        /// </summary>
        private static readonly Category Category1 = new Category { CategoryId = 1, CategoryTitle = "Notre Collège", IconSource = "arrowright.png" };

        private static readonly Category Category2 = new Category { CategoryId = 2, CategoryTitle = "Administrations", IconSource = "arrowright.png" };
        private static readonly Category Category3 = new Category { CategoryId = 3, CategoryTitle = "Admission", IconSource = "arrowright.png" };
        private static readonly Category Category4 = new Category { CategoryId = 4, CategoryTitle = "Evenement", IconSource = "arrowright.png" };
        private static readonly Category Category5 = new Category { CategoryId = 5, CategoryTitle = "Quoi de neuf", IconSource = "arrowright.png" };
        private static readonly Category Category6 = new Category { CategoryId = 6, CategoryTitle = "Agenda", IconSource = "arrowright.png" };
        private static readonly Category Category7 = new Category { CategoryId = 7, CategoryTitle = "Vie Associative et Scolaire", IconSource = "arrowright.png" };
        private static readonly Category Category8 = new Category { CategoryId = 8, CategoryTitle = "Activite", IconSource = "arrowright.png" };
        private static readonly Category Category9 = new Category { CategoryId = 9, CategoryTitle = "Mon Compte", IconSource = "arrowright.png" };
        
        /// <summary>
        /// Declared as IList but holds an ObservableCollection, so a bound list sees adds and
        /// removals; the private setter means only MenuData can replace the whole list.
        /// </summary>
        public static IList<Menuitem> DataItems { get; private set; }
        /// <summary>
        /// Runs once, before the first access to any MenuData member, and fills DataItems in source
        /// order; no sorting is applied afterwards.
        /// </summary>
        static MenuData()
        {
            // TargetType picks the page and one extra field feeds it: ShowPage entries use PageId
            // (for example "Historique" gives 13), events and news use SubCategoryId with 0 for
            // the all-items entry, Agenda uses cycle, and ShowPdf uses param as the document
            // location. Entries with no TargetType, such as "Photos de classe", do not navigate
            // and only raise an info alert when picked. Unset fields keep their defaults, so an
            // entry without cycle holds Cycles.CycleMaternelle (value 0) and one without PageId
            // holds 0.
            DataItems = new ObservableCollection<Menuitem>
            {
                //Notre collège
                new Menuitem { ItemId = 1, ItemTitle = "D'un coup d'oeil", TargetType = typeof(HomePage),PageId = 46, Category = MenuData.Category1 },
                new Menuitem { ItemId = 2, ItemTitle = "Historique", TargetType = typeof(ShowPage),PageId = 13, Category = MenuData.Category1 },
                new Menuitem { ItemId = 3, ItemTitle = "Contactez Nous", TargetType = typeof(Contactus), Category = MenuData.Category1 },          
                new Menuitem { ItemId = 4, ItemTitle = "Projet d' Établissement", TargetType = typeof(ShowPage),PageId = 14, Category = MenuData.Category1 },
                new Menuitem { ItemId = 5, ItemTitle = "Règlement Intérieur", TargetType = typeof(ShowPage), PageId = 15, Category = MenuData.Category1 },
                new Menuitem { ItemId = 6, ItemTitle = "Éphéméride", TargetType = typeof(ShowPdf), Category = MenuData.Category1, param = "http://college.example/uploads/files/1473237944.pdf" },
                new Menuitem { ItemId = 0, ItemTitle = "Organigramme Pédagogique", TargetType = typeof(ShowPdf), Category = MenuData.Category2, param = "http://college.example/uploads/files/1494493524.pdf" },
                new Menuitem { ItemId = 0, ItemTitle = "Organigramme de la Famille Éducative", TargetType = typeof(ShowPdf), Category = MenuData.Category2, param="http://college.example/uploads/files/1494495236.pdf" },
				//Administration
				new Menuitem { ItemId = 1, ItemTitle = "Conseil Administratif", TargetType = typeof(ShowPage), PageId = 32, Category = MenuData.Category2 },       
				new Menuitem { ItemId = 1, ItemTitle = "Département Financier", TargetType = typeof(ShowPage),PageId = 21, Category = MenuData.Category2 },
				new Menuitem { ItemId = 1, ItemTitle = "Service Socio-Médical", TargetType = typeof(ShowPage),PageId = 22, Category = MenuData.Category2 },
                new Menuitem { ItemId = 1, ItemTitle = "Aumônerie", TargetType = typeof(ShowPage),PageId = 23, Category = MenuData.Category2 },
			    new Menuitem { ItemId = 1, ItemTitle = "Corps Administratif", TargetType = typeof(Administration), Category = MenuData.Category2 },        
                new Menuitem { ItemId = 1, ItemTitle = "Enseignants", TargetType = typeof(Teachers), Category = MenuData.Category2 },        
			    //Pedagogique
			    new Menuitem { ItemId = 1, ItemTitle = "Conseil Pédagogique", TargetType = typeof(ShowPage),PageId = 24, Category = MenuData.Category2 },
                new Menuitem { ItemId = 1, ItemTitle = "Conseil de Discipline", TargetType = typeof(ShowPage),PageId = 25, Category = MenuData.Category2 },
                new Menuitem { ItemId = 1, ItemTitle = "Département d’Aide Spécialisée", TargetType = typeof(Departement), Category = MenuData.Category2 },
                new Menuitem { ItemId = 1, ItemTitle = "Département TICE et Multimédia", TargetType = typeof(SecondDepartment), Category = MenuData.Category2 },
                new Menuitem { ItemId = 1, ItemTitle = "Info et collaboration", TargetType = typeof(ShowPage),PageId = 47 , Category = MenuData.Category2 },
			    //admission
			    new Menuitem { ItemId = 1, ItemTitle = "Procédures", TargetType = typeof(ShowPage),PageId = 33, Category = MenuData.Category3 },
			    //event
			    new Menuitem { ItemId = 1, ItemTitle = "All event", TargetType = typeof(events),SubCategoryId =0, Category = MenuData.Category4 },
                new Menuitem { ItemId = 1, ItemTitle = "Sorties Culturelles", TargetType = typeof(events),SubCategoryId =1, Category = MenuData.Category4 },
			    new Menuitem { ItemId = 1, ItemTitle = "Conférences", TargetType = typeof(events),SubCategoryId =2, Category = MenuData.Category4 },
                new Menuitem { ItemId = 1, ItemTitle = "Fêtes Nationales", TargetType = typeof(events),SubCategoryId = 3, Category = MenuData.Category4 },
                new Menuitem { ItemId = 1, ItemTitle = "Fêtes Religieuses", TargetType = typeof(events),SubCategoryId = 4, Category = MenuData.Category4 },
                new Menuitem { ItemId = 1, ItemTitle = "Activités Culturelles", TargetType = typeof(events),SubCategoryId =  5, Category = MenuData.Category4 },
                new Menuitem { ItemId = 1, ItemTitle = "Projets", TargetType = typeof(events),SubCategoryId =6, Category = MenuData.Category4 },
                new Menuitem { ItemId = 1, ItemTitle = "hommage", TargetType = typeof(events),SubCategoryId = 7, Category = MenuData.Category4 },
                //news
                new Menuitem { ItemId = 1, ItemTitle = "All news", TargetType = typeof(news),SubCategoryId =0, Category = MenuData.Category5 },
                new Menuitem { ItemId = 1, ItemTitle = "Sorties", TargetType = typeof(news),SubCategoryId =1, Category = MenuData.Category5 },
                new Menuitem { ItemId = 1, ItemTitle = "Culturel", TargetType = typeof(news),SubCategoryId =2, Category = MenuData.Category5 },
                new Menuitem { ItemId = 1, ItemTitle = "National", TargetType = typeof(news),SubCategoryId = 3, Category = MenuData.Category5 },
                new Menuitem { ItemId = 1, ItemTitle = "Sessions", TargetType = typeof(news),SubCategoryId = 4, Category = MenuData.Category5 },
                new Menuitem { ItemId = 1, ItemTitle = "Religieux", TargetType = typeof(news),SubCategoryId =  5, Category =MenuData.Category5 },
                new Menuitem { ItemId = 1, ItemTitle = "Information", TargetType = typeof(news),SubCategoryId =6, Category = MenuData.Category5 },

                new Menuitem { ItemId = 1, ItemTitle = "Cycle Maternel", TargetType = typeof(Agenda),cycle = Cycles.CycleMaternelle,  Category = MenuData.Category6 },
                new Menuitem { ItemId = 1, ItemTitle = "Cycle Primaire", TargetType = typeof(Agenda),cycle = Cycles.CyclePrimaire, Category = MenuData.Category6 },
                new Menuitem { ItemId = 1, ItemTitle = "Cycle Complémentaire", TargetType = typeof(Agenda),cycle = Cycles.CycleComplémentaire  , Category = MenuData.Category6 },
                new Menuitem { ItemId = 1, ItemTitle = "Cycle Secondaire", TargetType = typeof(Agenda),cycle =Cycles.CycleSecondaire, Category = MenuData.Category6 },
                // Vie Associative et Scolaire
                new Menuitem { ItemId = 1, ItemTitle = "Famille Missionnaire", TargetType = typeof(ShowPage),PageId = 35, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Comité des Parents", TargetType = typeof(ShowPage), PageId = 41, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Comité des Enseignants", TargetType = typeof(ShowPage), PageId = 42, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Promotions", TargetType = typeof(ShowPage), PageId = 43, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Photos de classe", Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "M U N", Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "comite des anciens", TargetType = typeof(ShowPage),PageId = 42, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Scouts", TargetType = typeof(ShowPage), PageId = 38, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Jeunesse Antonine", TargetType = typeof(ShowPage), PageId = 39, Category = MenuData.Category7 },
                new Menuitem { ItemId = 1, ItemTitle = "Colonie @TORDEREX", TargetType = typeof(ShowPage), PageId = 40, Category = MenuData.Category7 },
			    // Activités
			    new Menuitem { ItemId = 1, ItemTitle = "Formations et Orientations", TargetType = typeof(ShowPage), PageId = 34, Category = MenuData.Category8 },
			    new Menuitem { ItemId = 1, ItemTitle = "Activités Artistiques", Category = MenuData.Category8 },
			    new Menuitem { ItemId = 1, ItemTitle = "Activités Sportives", Category = MenuData.Category8 },
                // Mon compte
			    new Menuitem { ItemId = 1, ItemTitle = "Enregister/Mon Profile", TargetType = typeof(myaccount), Category = MenuData.Category9 },
				new Menuitem { ItemId = 1, ItemTitle = "Notification", TargetType = typeof(notifications), Category = MenuData.Category9 },
				new Menuitem { ItemId = 1, ItemTitle = "paramètres", TargetType = typeof(Settingspage), Category = MenuData.Category9 },
            };
        }
    }

    /// <summary>
    /// Heading for a group of menu entries; MenuData numbers its nine headings 1 to 9 in
    /// CategoryId.
    /// </summary>
    public class Category
    {
        public int CategoryId { get; set; }
        public string CategoryTitle { get; set; }
        /// <summary>
        /// Set to the same image file for all nine categories in MenuData.
        /// </summary>
        public string IconSource { get; set; }
    }

    /// <summary>
    /// One menu entry; which optional fields matter depends on TargetType, as read by
    /// MainPage.OnItemSelected.
    /// </summary>
    public class Menuitem
    {
        public int ItemId { get; set; }
        public string ItemTitle { get; set; }
        /// <summary>
        /// Points at one of the shared Category objects held by MenuData.
        /// </summary>
        public Category Category { get; set; }
        /// <summary>
        /// No MenuData entry sets this, so it stays null for all of them.
        /// </summary>
        public string IconSource { get; set; }
        /// <summary>
        /// Page class to open; MainPage compares it by exact type equality, so a subclass of a
        /// listed page type would match no branch.
        /// </summary>
        public System.Type TargetType { get; set; }
        /// <summary>
        /// No MenuData entry sets this, so it stays 0 for all of them.
        /// </summary>
        public int PageType { get; set; }
        /// <summary>
        /// Read for Agenda entries; holds CycleMaternelle (0) whenever an entry does not set it.
        /// </summary>
        public Cycles cycle { get; set; }
        /// <summary>
        /// Content page number passed to ShowPage; 0 when the entry does not set it.
        /// </summary>
        public int PageId { get; set; }
        /// <summary>
        /// Filter number passed to events, news, activities, classphotos and clubs; MenuData uses 0
        /// for the "All" entries and 1 to 7 for specific kinds.
        /// </summary>
        public int SubCategoryId { get; set; }
        /// <summary>
        /// For ShowPdf, the document location handed to the page; also passed as the third argument
        /// to activities, classphotos and clubs.
        /// </summary>
        public string param { get; set; }
        /// <summary>
        /// No MenuData entry sets this, so it stays null for all of them.
        /// </summary>
        public string Allparam { get; set; }
    }
    /// <summary>
    /// An observable collection tagged with a Key and filled once from the given items when
    /// constructed.
    /// </summary>
    public class Grouping<TK, T> : ObservableCollection<T>
    {
        /// <summary>
        /// Fixed at construction; the private setter leaves no way to change it from outside the
        /// class.
        /// </summary>
        public TK Key { get; private set; }
        /// <summary>
        /// Copies items in their order, enumerating the sequence once; a null sequence throws from
        /// the foreach.
        /// </summary>
        public Grouping(TK key, IEnumerable<T> items)
        {
            this.Key = key;
            // Adds through the protected Items list instead of Add, so no CollectionChanged events
            // are raised while the collection is still being built.
            foreach (var item in items)
                this.Items.Add(item);
        }

    }
    /// <summary>
    /// Pairs a Category with a Selected flag, which starts false.
    /// </summary>
    public class SelectCategory
    {
        public Category Category { get; set; }
        public bool Selected { get; set; }
    }

}
