using System;
using System.Collections.Generic;
using SQLite;
using System.Linq;
using Xamarin.Forms;


namespace torderex.edu.lb
{
    /// <summary>
    /// Shared store for every offline content kind, plus device settings and the user profile, all
    /// on one SQLite connection. Every public method takes the same lock, so calls from different
    /// threads run one at a time.
    /// </summary>
    public class LocalDatabase
    {
        /// <summary>
        /// Static, so all instances share this one lock even if more than one LocalDatabase is
        /// built. Each query is materialised with ToList inside the lock, so no reader enumerates
        /// the connection after the lock is released.
        /// </summary>
        static object locker = new object();
        public SQLiteConnection database;
        public string path;
        public LocalDatabase(SQLiteConnection conn)
        {

            // Tables are created here, before any query method can run. CreateTable creates a
            // missing table and adds new columns to an existing one, so rows saved earlier are
            // kept across upgrades of the model classes.
            database = conn;
            database.CreateTable<Settings>();
            database.CreateTable<UserProfile>();
           // local knowledge tables
            database.CreateTable<NewsLocal>();
            database.CreateTable<EventsLocal>();
            database.CreateTable<ActivitiesLocal>();
            database.CreateTable<ClubsLocal>();
            database.CreateTable<ClassphotosLocal>();
            database.CreateTable<CategoryLocal>();
            database.CreateTable<MenuitemLocal>();
            database.CreateTable<ClassSectionsLocal>();
            database.CreateTable<googleCalendarLocal>();
            database.CreateTable<StaffLocal>();
            database.CreateTable<PagesLocal>();

            
        }
        #region NewsLocal

        /// <summary>
        /// Method to get the local news from DB by category id
        /// </summary>
        /// <returns>The news local.</returns>
        /// <param name="Cat">Category id</param>
        public List<NewsLocal> GetNewsLocal(int Cat)
        {
            lock (locker)
            {
                // Returns an empty list when no news row has this category.
                return (from i in database.Table<NewsLocal>()
                        select i).Where(x => x.Categoryid == Cat).ToList();
            }
        }

        /// <summary>
        /// Method to get the local news from DB sorted descending order
        /// </summary>
        /// <returns>The news local.</returns>
        public List<NewsLocal> GetNewsLocal()
        {
            lock (locker)
            {
                // NewsId is a string, so the descending order is by text, not by number: "9" comes
                // before "10", and "10" comes before "1".
                return (from i in database.Table<NewsLocal>() select i).OrderByDescending(x => x.NewsId).ToList();
            }
        }

        /// <summary>
        /// Method to save the given local news item in DB
        /// </summary>
        /// <returns>The news.</returns>
        /// <param name="item">Item.</param>
        public int SaveNews(NewsLocal item)
        {
            lock (locker)
            {
                // A nonzero AutoId means the item was read from or saved to the table before, so
                // it is updated in place. If no row has that key, Update changes nothing and the
                // method still returns AutoId.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    // Insert returns the number of rows added, not the new key, so a new item
                    // gives 1 here.
                    return database.Insert(item);
                }
            }

        }


        /// <summary>
        /// Method to delete the local news by given news id
        /// </summary>
        /// <returns>The where news I.</returns>
        /// <param name="Newsid">Newsid.</param>
        public int DeleteWhereNewsID(string Newsid)
        {
            lock (locker)
            {
                // Only the first row with this NewsId is removed. If duplicates were saved, the
                // rest stay. The method returns the count from Delete, or 0 when no row matches.
                var rowsByItemId = database.Table<NewsLocal>().FirstOrDefault(x => x.NewsId == Newsid);
                {
                    if (rowsByItemId != null)
                        return database.Delete<NewsLocal>(rowsByItemId.AutoId);
                }

                return 0;
            }
        }

        /// <summary>
        /// Method to delete all local news from DB
        /// </summary>
        /// <returns>The all local news.</returns>
        public int DeleteAllLocalNews()
        {

            lock (locker)
            {
                return database.DeleteAll<NewsLocal>();
            }
        }


        #endregion

        #region eventsLocal
        /// <summary>
        /// Method to get the local events from DB
        /// </summary>
        /// <returns>The events local.</returns>
        public List<EventsLocal> GetEventsLocal(int Cat)
        {
            lock (locker)
            {
                // Filters events by category. The list is empty when none match.
                return (from i in database.Table<EventsLocal>() select i).Where(x => x.Categoryid == Cat).ToList();
            }
        }

        /// <summary>
        /// Method to get the local events sorted from DB
        /// </summary>
        /// <returns>The events local.</returns>
        public List<EventsLocal> GetEventsLocal()
        {
            lock (locker)
            {
                // EventId is compared as text, so "9" sorts ahead of "10".
                return (from i in database.Table<EventsLocal>() select i).OrderByDescending(x => x.EventId).ToList();
            }
        }

        /// <summary>
        /// Method to save the local event in DB
        /// </summary>
        /// <returns>The event.</returns>
        /// <param name="item">Item.</param>
        public int SaveEvent(EventsLocal item)
        {
            lock (locker)
            {
                // Update when AutoId is set, otherwise insert. The insert branch returns the row
                // count, not the key.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }


        /// <summary>
        /// Method to delete the local event by given Event id
        /// </summary>
        /// <returns>The where Events I.</returns>
        /// <param name="Eventid">Eventid.</param>
        public int DeleteWhereEventID(string Eventid)
        {
            lock (locker)
            {
                // Removes just the first event with this id. Returns 0 when none is found.
                var rowsByItemId = database.Table<EventsLocal>().FirstOrDefault(x => x.EventId == Eventid);
                {
                    if (rowsByItemId != null)
                        return database.Delete<EventsLocal>(rowsByItemId.AutoId);
                }

                return 0;
            }
        }

        /// <summary>
        /// Method to delete all events saved at local DB
        /// </summary>
        /// <returns>The all local Events.</returns>
        public int DeleteAllLocalEvents()
        {

            lock (locker)
            {
                return database.DeleteAll<EventsLocal>();
            }
        }


        #endregion

        #region ActivitiesLocal
        /// <summary>
        /// Method to get the local activities from DB by given category id
        /// </summary>
        /// <returns>The activities local.</returns>
        /// <param name="Cat">Category id</param>
        public List<ActivitiesLocal> GetActivitiesLocal(int Cat)
        {
            lock (locker)
            {
                // Filters activities by category. The list is empty when none match.
                return (from i in database.Table<ActivitiesLocal>() select i).Where(x => x.Categoryid == Cat).ToList();
            }
        }

        /// <summary>
        /// Method to get the local activities from DB sorted descending order
        /// </summary>
        /// <returns>The local activities sorted.</returns>
        public List<ActivitiesLocal> GetActivitiesLocal()
        {
            lock (locker)
            {
                // ActivityId is ordered as text, not as a number.
                return (from i in database.Table<ActivitiesLocal>() select i).OrderByDescending(x => x.ActivityId).ToList();
            }
        }

        /// <summary>
        /// Method to save the local activity in DB
        /// </summary>
        /// <returns>The activity.</returns>
        /// <param name="item">Item.</param>
        public int SaveActivity(ActivitiesLocal item)
        {
            lock (locker)
            {
                // Same rule as the other save methods: AutoId 0 means insert, and the return value
                // is then the row count.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }


        /// <summary>
        /// Method to delete the local activity by given activity id
        /// </summary>
        /// <returns>The where activity I.</returns>
        /// <param name="Activityid">Activityid.</param>
        public int DeleteWhereActivityID(string Activityid)
        {
            lock (locker)
            {
                // Only the first matching activity is deleted.
                var rowsByItemId = database.Table<ActivitiesLocal>().FirstOrDefault(x => x.ActivityId == Activityid);
                {
                    if (rowsByItemId != null)
                        return database.Delete<ActivitiesLocal>(rowsByItemId.AutoId);
                }

                return 0;
            }
        }

        /// <summary>
        /// Method to delete all local activities from DB
        /// </summary>
        /// <returns>The all local activities.</returns>
        public int DeleteAllLocalActivities()
        {

            lock (locker)
            {
                return database.DeleteAll<ActivitiesLocal>();
            }
        }

        #endregion

        #region ClubsLocal

        /// <summary>
        /// Method to get the local clubs from DB by category id
        /// </summary>
        /// <returns>The clubs local.</returns>
        /// <param name="Cat">Cat.</param>
        public List<ClubsLocal> GetClubsLocal(int Cat)
        {
            lock (locker)
            {
                // Filters clubs by category. The list is empty when none match.
                return (from i in database.Table<ClubsLocal>() select i).Where(x => x.Categoryid == Cat).ToList();
            }
        }

        /// <summary>
        /// Method to get the local clubs from DB sorted descending order
        /// </summary>
        /// <returns>The clubs local.</returns>
        public List<ClubsLocal> GetClubsLocal()
        {
            lock (locker)
            {
                // ClubId is ordered as text, not as a number.
                return (from i in database.Table<ClubsLocal>() select i).OrderByDescending(x => x.ClubId).ToList();
            }
        }

        /// <summary>
        /// Method to save the local club in DB
        /// </summary>
        /// <returns>The clubs.</returns>
        /// <param name="item">Item.</param>
        public int SaveClubs(ClubsLocal item)
        {
            lock (locker)
            {
                // Nonzero AutoId updates. Zero inserts and returns the row count.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }


        /// <summary>
        /// Method to delete the local clubs by given club id
        /// </summary>
        /// <returns>The where club I.</returns>
        /// <param name="Clubid">Clubid.</param>
        public int DeleteWhereClubID(string Clubid)
        {
            lock (locker)
            {
                // Deletes at most one club row per call.
                var rowsByItemId = database.Table<ClubsLocal>().FirstOrDefault(x => x.ClubId == Clubid);
                {
                    if (rowsByItemId != null)
                        return database.Delete<ClubsLocal>(rowsByItemId.AutoId);
                }

                return 0;
            }
        }

        /// <summary>
        /// Method delete all local clubs in DB
        /// </summary>
        /// <returns>The all local clubs.</returns>
        public int DeleteAllLocalClubs()
        {

            lock (locker)
            {
                return database.DeleteAll<ClubsLocal>();
            }
        }
        #endregion

        #region classPhotosLocal
        /// <summary>
        /// Method to get the local class photos from DB by category id
        /// </summary>
        /// <returns>The classphotos local.</returns>
        /// <param name="Cat">Cat.</param>
        public List<ClassphotosLocal> GetClassphotosLocal(int Cat)
        {
            lock (locker)
            {
                // Filters class photos by category. The list is empty when none match.
                return (from i in database.Table<ClassphotosLocal>()
                        select i).Where(x => x.Categoryid == Cat).ToList();
            }
        }

        /// <summary>
        /// Method to get the local class photos from DB sorted descending order
        /// </summary>
        /// <returns>The classphotos local.</returns>
        public List<ClassphotosLocal> GetClassphotosLocal()
        {
            lock (locker)
            {
                // ClassphotoId is ordered as text, not as a number.
                return (from i in database.Table<ClassphotosLocal>()
                        select i).OrderByDescending(x => x.ClassphotoId).ToList();
            }
        }

        /// <summary>
        /// Method to save the local class photos in DB
        /// </summary>
        /// <returns>The classphoto.</returns>
        /// <param name="item">Item.</param>
        public int SaveClassphoto(ClassphotosLocal item)
        {
            lock (locker)
            {
                // Nonzero AutoId updates. Zero inserts and returns the row count.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }


        /// <summary>
        /// Method to delete the local class photos by given class photo id
        /// </summary>
        /// <returns>The where classphoto I.</returns>
        /// <param name="Classphotoid">Classphotoid.</param>
        public int DeleteWhereClassphotoID(string Classphotoid)
        {
            lock (locker)
            {
                // Deletes at most one class photo row per call. Returns 0 when nothing matches.
                var rowsByItemId = database.Table<ClassphotosLocal>().FirstOrDefault(x => x.ClassphotoId == Classphotoid);
                {
                    if (rowsByItemId != null)
                        return database.Delete<ClassphotosLocal>(rowsByItemId.AutoId);
                }

                return 0;
            }
        }

        /// <summary>
        /// Method to delete all local class photos from DB
        /// </summary>
        /// <returns>The all local classphotos.</returns>
        public int DeleteAllLocalClassphotos()
        {

            lock (locker)
            {
                return database.DeleteAll<ClassphotosLocal>();
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Method to all the settings from DB
        /// </summary>
        /// <returns>The settings.</returns>
        public List<Settings> GetSettings()
        {
            lock (locker)
            {
                return (from i in database.Table<Settings>() select i).ToList();
            }
        }

        /// <summary>
        /// Method to Get Single setting by given AutoId from DB
        /// </summary>
        /// <returns>The setting by identifier.</returns>
        /// <param name="id">Identifier.</param>
        public Settings GetSettingById(int id)
        {
            lock (locker)
            {
                // Returns null when no setting has this AutoId.
                return database.Table<Settings>().FirstOrDefault(x => x.AutoId == id);
            }
        }

        /// <summary>
        /// Method to save the given setting in DB
        /// </summary>
        /// <returns>The settings.</returns>
        /// <param name="item">Item.</param>
        public int SaveSettings(Settings item)
        {
            lock (locker)
            {
                // Nonzero AutoId updates. Zero inserts and returns the row count, not the key.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }



        /// <summary>
        /// Method to check if the user data found at DB with given device id and playerid
        /// </summary>
        /// <returns><c>true</c>, if exsits was checked, <c>false</c> otherwise.</returns>
        /// <param name="deviceId">Device identifier.</param>
        /// <param name="playerId">Player identifier.</param>
        public bool checkIfExsits(string deviceId, string playerId)
        {
            lock (locker)
            {
                // A row counts only when both DeviceId and PlayerId match it. A row with the same
                // device but a different player returns false.
                var item = database.Table<Settings>().FirstOrDefault(x => x.DeviceId == deviceId && x.PlayerId == playerId);
                if (item != null)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Method to delete setting of given id
        /// </summary>
        /// <returns>The settings.</returns>
        /// <param name="id">Identifier.</param>
        public int DeleteSettings(int id)
        {
            lock (locker)
            {
                // The id is passed as the primary key value. The return is the number of rows
                // removed, 0 when the key is absent.
                return database.Delete<Settings>(id);
            }
        }

        /// <summary>
        /// Method to delete all records saved at Settings table
        /// </summary>
        /// <returns>The all settings.</returns>
        public int DeleteAllSettings()
        {
            lock (locker)
            {
                // Returns how many settings rows were removed.
                return database.DeleteAll<Settings>();
            }
        }
        #endregion

        #region UserProfile
        /// <summary>
        /// Returns every stored profile row in table order. The list is empty when none was saved.
        /// </summary>
        public List<UserProfile> GetUserProfile()
        {
            lock (locker)
            {
                return (from i in database.Table<UserProfile>() select i).ToList();
            }
        }

        /// <summary>
        /// Nonzero AutoId updates the existing profile. Zero inserts a new row and returns the row
        /// count.
        /// </summary>
        public int SaveUserprofile(UserProfile item)
        {
            lock (locker)
            {
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

        /// <summary>
        /// Deletes by primary key value. Returns 0 when no row has that key.
        /// </summary>
        public int DeleteUserProfile(int id)
        {
            lock (locker)
            {
                return database.Delete<UserProfile>(id);
            }
        }

        /// <summary>
        /// Clears the whole profile table and returns how many rows were removed.
        /// </summary>
        public int DeleteAllUserProfile()
        {
            lock (locker)
            {
                return database.DeleteAll<UserProfile>();
            }
        }



        #endregion

        #region StaffLcal




        /// <summary>
        /// Method to get the list of saved staff of database
        /// </summary>
        /// <returns>The staff local.</returns>
        public List<StaffLocal> GetStaffLocal()
        {
            lock (locker)
            {
                // No filter and no ordering: rows come back in table order.
                return (from i in database.Table<StaffLocal>() select i).ToList();
            }
        }
    
        /// <summary>
        /// Method to save the given staff in local data base
        /// </summary>
        /// <returns>The staff.</returns>
        /// <param name="item">Item being inserted in database</param>
        public int SaveStaff(StaffLocal item)
        {
            lock (locker)
            {
                // Nonzero AutoId updates. Zero inserts and returns the row count.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

       /// <summary>
       /// Method to delete all the records from Staff Table
       /// </summary>
       /// <returns>The all local staff.</returns>
        public int DeleteAllLocalStaff()
        {
            lock (locker)
            {
                return database.DeleteAll<StaffLocal>();
            }
        }

        #endregion

        #region PagesLocal

        /// <summary>
        /// Method to get the list of the local pages saved in database
        /// </summary>
        /// <returns>The all pages local.</returns>
        public List<PagesLocal> GetAllPagesLocal()
        {
            lock (locker)
            {
                // Returns all pages in table order, whatever their Pageid.
                return (from i in database.Table<PagesLocal>() select i).ToList();
            }
        }

        /// <summary>
        /// Method to get single page from the database depending on its ID
        /// </summary>
        /// <returns>The local page.</returns>
        /// <param name="PageId">Page identifier.</param>
        public PagesLocal getLocalPage(int PageId)
        {
            lock (locker)
            {
                // Matches on Pageid, not on AutoId. When several rows share a Pageid, the first
                // one wins, and the method returns null when none match.
                var item = database.Table<PagesLocal>().FirstOrDefault(x => x.Pageid == PageId);
                if (item != null)
                {
                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Method to insert the given page in local database
        /// </summary>
        /// <returns>The page.</returns>
        /// <param name="item">Item.</param>
        public int SavePage(PagesLocal item)
        {
            lock (locker)
            {
                // Nonzero AutoId updates. Zero inserts and returns the row count.
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

        /// <summary>
        /// Method to delete local page depending on its Auto ID
        /// </summary>
        /// <returns>The local page.</returns>
        /// <param name="AutoId">Auto identifier.</param>
        public int DeleteLocalPage(int AutoId)
        {
            lock (locker)
            {
                // Takes the AutoId key, not Pageid, so delete a page by the AutoId of the row read
                // back from the table.
                return database.Delete<PagesLocal>(AutoId);
            }
        }

        /// <summary>
        /// Removes every saved page and returns how many rows were removed.
        /// </summary>
        public int DeleteAllLocalPages()
        {
            lock (locker)
            {
                return database.DeleteAll<PagesLocal>();
            }
        }


        #endregion

        #region CategoryLocal

        /// <summary>
        /// Returns only the categories stored for this language id. The list is empty when none
        /// match.
        /// </summary>
        public List<CategoryLocal> GetCategories(int lang)
        {
            lock (locker)
            {
                return (from i in database.Table<CategoryLocal>() select i).Where(x => x.LangId == lang).ToList();
            }
        }

        /// <summary>
        /// Nonzero AutoId updates. Zero inserts and returns the row count.
        /// </summary>
        public int SaveCategories(CategoryLocal item)
        {
            lock (locker)
            {
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

        /// <summary>
        /// Clears the categories for every language, not just one.
        /// </summary>
        public int DeleteAllCategories()
        {
            lock (locker)
            {
                return database.DeleteAll<CategoryLocal>();
            }
        }

        /// <summary>
        /// Deletes by AutoId key. Returns 0 when no row has it.
        /// </summary>
        public int DeleteCategory(int AutoId)
        {
            lock (locker)
            {
                return database.Delete<CategoryLocal>(AutoId);
            }
        }
        #endregion

        #region menuitemLocal


        /// <summary>
        /// Returns only the menu items for this language id.
        /// </summary>
        public List<MenuitemLocal> Getmenuitems(int lang)
        {
            lock (locker)
            {
                return (from i in database.Table<MenuitemLocal>() select i).Where(x => x.LangId == lang).ToList();
            }
        }

        /// <summary>
        /// Nonzero AutoId updates. Zero inserts and returns the row count.
        /// </summary>
        public int SaveMenuItem(MenuitemLocal item)
        {
            lock (locker)
            {
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

        /// <summary>
        /// Clears the menu items for all languages.
        /// </summary>
        public int DeleteAllMenuItems()
        {
            lock (locker)
            {
                return database.DeleteAll<MenuitemLocal>();
            }
        }

        /// <summary>
        /// Deletes by AutoId key. Returns 0 when no row has it.
        /// </summary>
        public int DeleteMenuItem(int AutoId)
        {
            lock (locker)
            {
                return database.Delete<MenuitemLocal>(AutoId);
            }
        }

        

        #endregion

        #region ClassSections

        /// <summary>
        /// Returns all class sections in table order, with no filter.
        /// </summary>
        public List<ClassSectionsLocal> GetClassSections()
        {
            lock (locker)
            {
                return (from i in database.Table<ClassSectionsLocal>() select i).ToList();
            }
        }

        /// <summary>
        /// Nonzero AutoId updates. Zero inserts and returns the row count.
        /// </summary>
        public int SaveClassSection(ClassSectionsLocal item)
        {
            lock (locker)
            {
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

        /// <summary>
        /// Clears every class section. Calendar rows that point at those sections are left in
        /// place.
        /// </summary>
        public int DeleteAllClassSections()
        {
            lock (locker)
            {
                return database.DeleteAll<ClassSectionsLocal>();
            }
        }

        #endregion

        #region GoogleLocalCalendars

        /// <summary>
        /// Returns only the calendars linked to this class section id. The list is empty when none
        /// match.
        /// </summary>
        public List<googleCalendarLocal> GetGoogleCalendars(int ClassSectionID)
        {
            lock (locker)
            {
                return (from i in database.Table<googleCalendarLocal>() select i).Where(x => x.ClassSectionId == ClassSectionID).ToList();
            }
        }

        /// <summary>
        /// Nonzero AutoId updates. Zero inserts and returns the row count.
        /// </summary>
        public int SaveGoogleCalendar(googleCalendarLocal item)
        {
            lock (locker)
            {
                if (item.AutoId != 0)
                {
                    database.Update(item);
                    return item.AutoId;
                }
                else
                {
                    return database.Insert(item);
                }
            }

        }

        /// <summary>
        /// Clears the calendars for all class sections at once.
        /// </summary>
        public int DeleteAllgoogleCalendars()
        {
            lock (locker)
            {
                return database.DeleteAll<googleCalendarLocal>();
            }
        }

        




        #endregion






    }
}
