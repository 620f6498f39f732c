/*
 * Fetches JSON from remote services through DataService.GetDataFromService and maps it into the
 * app's model objects: Google Calendar events, member registration and activation results,
 * notifications, staff, pages, content lists with paging, the dynamic menu, class sections with
 * their calendars, and the home page bundle. Each method builds a URL from a Constants entry plus
 * query parameters, awaits the JSON through WithTimeout with the shared TimeOUTDelay, then walks
 * the result by key. Failures caught by a method's catch block, and missing root keys, come back
 * inside the result as Status false with the reason in Error or message. TimeOUTDelay is the only
 * shared state, and the methods need no call order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using Newtonsoft.Json;

using torderex.edu.lb.listview;
using Newtonsoft.Json.Linq;
using System.Net;

namespace torderex.edu.lb
{
  /// <summary>
  /// Static holder for the timeout extension and the service loaders. Apart from TimeOUTDelay it
  /// keeps no fields, so each call builds and returns its own result objects.
  /// </summary>
  public static class Core {
    /// <summary>
    /// Timeout in seconds, turned into a TimeSpan by every request in this class. It is a public
    /// mutable static, so changing it affects every request started afterwards in all methods. With
    /// 25, a service that has not answered after 25 seconds gives the caller null.
    /// </summary>
    public static int TimeOUTDelay = 25;

    /// <summary>
    /// Races the task against a delay whose continuation produces default(TResult). Task.WhenAny
    /// completes with whichever finishes first, and Unwrap exposes that task's outcome. On a
    /// timeout the result is null for reference types. A fault in the original task before the
    /// deadline still surfaces as an exception when awaited. The original task is not cancelled: it
    /// keeps running and its later result is dropped.
    /// </summary>
    public static Task<TResult> WithTimeout<TResult>(this Task<TResult> task, TimeSpan timeout)
    {
      // ExecuteSynchronously runs the default-returning continuation as soon as the delay
      // completes, so the timeout result is ready without another scheduling step.
      return Task.WhenAny(task, Task.Delay(timeout).ContinueWith(_ => default(TResult), TaskContinuationOptions.ExecuteSynchronously)).Unwrap();
    }

    /// <summary>
    /// Lists the events of one Google Calendar between MinTime and MaxTime and maps each returned
    /// item, in response order, to a CalendarEvents entry. The returned array is never null. On
    /// success it has one slot per item, possibly zero. A null response yields a single failure
    /// entry. A caught exception writes a failure entry into slot 0 of whichever array events holds
    /// at that moment.
    /// </summary>
    public static async Task<CalendarEvents[]> GetcalendarEvents(string calendarId, DateTime MinTime, DateTime MaxTime)
    {
      // Sized to one slot so the null-response and catch paths always have index 0 to write into.
      // The success path replaces it with an array sized to the items count.
      CalendarEvents[] events = new CalendarEvents[1];
      //Following this documentation https://developers.google.com/google-apps/calendar/v3/reference/events/list
      string url_getEvent = Constants.GoogleCalendarURL;

      // Appended last as the key parameter, URL-encoded in the same way as the calendar id.
      string YourGoogleApiKey = "YOUR_GOOGLE_API_KEY";
      // The calendar id is URL-encoded so that characters such as @ or # are escaped instead of
      // breaking the path. The trailing ? opens the query that the following lines fill in.
      url_getEvent = url_getEvent + (System.Net.WebUtility.UrlEncode(calendarId) + "/events/?");

      // Asks for up to 1000 items in one response, and only that one response is read. This first
      // parameter has no leading & because it directly follows the ? from the path. Every later
      // parameter starts with &.
      string Max_items = "maxResults=1000";
      // timeZone asks the service to express returned times in the Asia/Beirut zone.
      string time_zone = "&timeZone=Asia/Beirut";
      // The format writes milliseconds and then K. K is Z for a UTC DateTime, an offset such as
      // +03:00 for a Local one, and nothing for Unspecified. Encoding turns : into %3A and + into
      // %2B, so a positive offset is not read back as a space.
      string Min_time = "&timeMin=" + System.Net.WebUtility.UrlEncode(MinTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffK"));
      // Same format and encoding as timeMin, so both bounds carry the same precision and offset
      // style.
      string Max_time = "&timeMax=" + System.Net.WebUtility.UrlEncode(MaxTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fffK"));

      // The query now reads maxResults=1000&timeMin=…&timeMax=…&timeZone=Asia/Beirut, and the key
      // is appended after it.
      url_getEvent += Max_items + Min_time + Max_time + time_zone ;
      url_getEvent += "&key=" + System.Net.WebUtility.UrlEncode(YourGoogleApiKey);

      try {
        // ConfigureAwait(false) lets the code after the await resume on a thread-pool thread
        // instead of the captured context. Because of that, the mapping below must not touch UI
        // objects.
        var task = DataService.GetDataFromService(url_getEvent).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        // Null here means either the timeout fired (WithTimeout yields default) or the data
        // service itself returned null. Both cases go to the 'no data found:' branch.
        JContainer rss = await task;
        if (rss != null)
        {

          // The cast yields null when items is absent. The Count read on the next line then throws
          // NullReferenceException, which the catch reports while events is still the one-slot
          // array.
          JArray jsonarray = (JArray)rss["items"];

          // From here on, a failure inside the loop leaves this new array in place. The catch
          // overwrites slot 0 with the error entry, and slots the loop had not reached stay null.
          events = new CalendarEvents[jsonarray.Count];
          for (int i = 0; i < jsonarray.Count; i++)
          {

            CalendarEvents _calendarEvents = new CalendarEvents();

            // Only items whose status is exactly confirmed are mapped. A missing status compares
            // as an empty string, so it and every other status value take the placeholder branch.
            if (( jsonarray[i].SelectToken("status")!=null ? jsonarray[i]["status"].ToString(): "") == "confirmed"){

                // Optional text fields fall back to empty strings, so confirmed items never carry
                // a null Summary or Description.
                _calendarEvents.Summary = jsonarray[i].SelectToken("summary") != null ? jsonarray[i]["summary"].ToString() : "";
                _calendarEvents.Description = jsonarray[i].SelectToken("description") != null ? jsonarray[i]["description"].ToString() : "";
                // Only the first entry of the recurrence array is kept and the rest are ignored.
                // An empty recurrence array makes the [0] access throw, which fails the whole
                // request into the catch.
                if (jsonarray[i].SelectToken("recurrence") != null)
                {
                    _calendarEvents.recurence = jsonarray[i]["recurrence"][0].ToString();
                }
                else
                {
                    _calendarEvents.recurence = "";
                }
                // dt2 is reused for Created, Start and End, and each TryParse overwrites it. A
                // failed parse sets it to DateTime.MinValue rather than keeping the previous
                // value, so one field never leaks into the next.
                DateTime dt2 = new DateTime();
                if (jsonarray[i].SelectToken("created") != null)
                {
                    DateTime.TryParse(jsonarray[i]["created"].ToString(), out dt2);
                }
                else
                {
                    // The fallback string reads the same in day-first and month-first cultures, so
                    // a missing created time gives the same value under either.
                    DateTime.TryParse("01/01/1900", out dt2);
                }
                _calendarEvents.Created = dt2;
                // Timed events carry start.dateTime and all-day events carry start.date, so this
                // branch picks both the value and IsAllDay. If start itself is missing,
                // SelectToken returns null and the chained call throws, sending the whole request
                // to the catch.
                if (jsonarray[i].SelectToken("start").SelectToken("dateTime") != null)
                {
                    DateTime.TryParse(jsonarray[i]["start"]["dateTime"].ToString(), out dt2);
                    _calendarEvents.IsAllDay = false;
                }
                else if (jsonarray[i].SelectToken("start").SelectToken("date") != null)
                {
                    // A date-only value parses to midnight of that day.
                    DateTime.TryParse(jsonarray[i]["start"]["date"].ToString(), out dt2);
                    _calendarEvents.IsAllDay = true;
                }
                else
                {
                    DateTime.TryParse("01/01/1900", out dt2);
                }
                _calendarEvents.Start = dt2;

                // IsAllDay is written again here. When end has either field, end decides the final
                // flag, and start's value survives only when end has neither. A missing end object
                // throws in the same way as a missing start.
                if (jsonarray[i].SelectToken("end").SelectToken("dateTime") != null)
                {
                    DateTime.TryParse(jsonarray[i]["end"]["dateTime"].ToString(), out dt2);
                    _calendarEvents.IsAllDay = false;
                }
                else if (jsonarray[i].SelectToken("end").SelectToken("date") != null)
                {
                    DateTime.TryParse(jsonarray[i]["end"]["date"].ToString(), out dt2);
                    _calendarEvents.IsAllDay = true;
                }
                else
                {
                    DateTime.TryParse("01/01/1900", out dt2);
                }
                _calendarEvents.End = dt2;
                // Calendar_Name comes from the response's top-level summary, so every event in one
                // result carries the same name.
                _calendarEvents.Calendar_Name = rss.SelectToken("summary") != null ? rss["summary"].ToString() : "";
                // A creator object must be present: without it the chained SelectToken throws. A
                // creator that has no email gives an empty string.
                _calendarEvents.Creator_Email = jsonarray[i].SelectToken("creator").SelectToken("email") != null ? jsonarray[i]["creator"]["email"].ToString() : "";
                // Status true marks a mapped event. Unlike the other loaders in this class, Error
                // is not empty on success; it holds the status text confirmed.
                _calendarEvents.Status = true;
                _calendarEvents.Error = "confirmed";
            }
            else{
                // Non-confirmed items still take their slot, so indexes match the service's items.
                // They get empty texts, the current time as Start and End, Status false and Error
                // canceled.
                _calendarEvents.Calendar_Name = "";
                _calendarEvents.Summary = "";
                _calendarEvents.Description = "";
                _calendarEvents.Start = DateTime.Now;
                _calendarEvents.End = DateTime.Now;
                _calendarEvents.Status = false;
                _calendarEvents.Error = "canceled";
            }
            events[i] = _calendarEvents;
          }
        }
        else
        {
          // With a null response the single entry has no event data, only Status false and the 'no
          // data found:' text.
          CalendarEvents _calendarEvents = new CalendarEvents();
          _calendarEvents.Error = "no data found:";
          _calendarEvents.Status = false;
          events[0] = _calendarEvents;
        }
      }
      catch (Exception ex)
      {
        // The exception's Message becomes Error. If the failure came mid-loop, this entry replaces
        // the already mapped first event.
        CalendarEvents _calendarEvents = new CalendarEvents();
        _calendarEvents.Error = ex.Message;
        _calendarEvents.Status = false;
        events[0] = _calendarEvents;
      }

      return events;
    }

    /// <summary>
    /// Registers a device with the service through a GET query and returns the service's status and
    /// msg in a MembersService. The arguments are concatenated without URL escaping, so each one
    /// must already be valid inside a query string.
    /// </summary>
    public static async Task<MembersService> register(string deviceid, string playerid, string platform,string deviceNameVersion)
    {
      MembersService service = new MembersService();

      string url = Constants.registerURL;

      // The ? is added here, so registerURL is used as a bare path. The four values follow in a
      // fixed order: Deviceid, Playerid, Platform, DevicenameVersion.
      url = url + "?Deviceid=" + deviceid + "&Playerid=" + playerid + "&Platform=" + platform + "&DevicenameVersion=" + deviceNameVersion;

      try{

        // A timeout yields null from this await. The else branch below reports that as a
        // connection error instead of an exception.
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss != null){

          if (rss["status"] != null){
            // Only the string 1 counts as success; 0, true or any other value sets Status false. A
            // missing status leaves Status at whatever a new MembersService starts with.
            service.Status = rss["status"].ToString() == "1";
          }
          if (rss["msg"] != null){
            // msg is copied verbatim when present. When it is absent, message keeps its initial
            // value, even on success.
            service.message = rss["msg"].ToString();
          }
        }
        else{
          service.Status = false;
          service.message = "Connection error, please try again.";
        }
      }
      catch (Exception ex){
        service.Status = false;
        // Exceptions from the awaited request or from reading the JSON are reported with a fixed
        // prefix followed by the exception message.
        service.message = "something went wrong:" + ex.Message;
      }
      return service;
    }

    /// <summary>
    /// Sends an activation code together with device and contact details. When the response
    /// includes a Member object, its fields are copied into service.member. As with register, every
    /// argument goes into the query unescaped, so names, e-mails or phone numbers containing
    /// spaces, &amp;, + or # must be made query-safe before this call.
    /// </summary>
    public static async Task<MembersService> Activate(string deviceid, string playerid, string platform, string deviceNameVersion, string Code, string Name,string Email, string phone)
    {
      MembersService service = new MembersService();

      string url = Constants.activateURL;

      // The query is built in two steps, and the second appends Name, Email and Phonenumber after
      // Code. That gives eight parameters in total.
      url = url + "?Deviceid=" + deviceid + "&Playerid=" + playerid + "&Platform=" + platform + "&DevicenameVersion=" + deviceNameVersion + "&Code=" + Code;
      url = url+ "&Name="+ Name+ "&Email="+ Email+ "&Phonenumber="+ phone;
      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss != null){

          if (rss["status"] != null){
            service.Status = rss["status"].ToString() == "1";
          }
          if (rss["msg"] != null){
            service.message = rss["msg"].ToString();
          }
          // Member fields are read independently, so a response may fill some of them and leave
          // the rest at their defaults. Status was already set above, so a parse failure in this
          // block still ends with the catch forcing Status false.
          if (rss["Member"] != null)
          {
            if (rss["Member"]["Memberid"] != null)
            {
              // int.Parse throws FormatException for a non-numeric Memberid, including an empty
              // string. The catch then replaces message with the prefixed exception text.
              service.member.MemberId = int.Parse(rss["Member"]["Memberid"].ToString());
            }
            if (rss["Member"]["Membername"] != null)
            {
              service.member.Name = (rss["Member"]["Membername"].ToString());
            }
            if (rss["Member"]["Memberphone"] != null)
            {
              service.member.phone = (rss["Member"]["Memberphone"].ToString());
            }
            if (rss["Member"]["Memberemail"] != null)
            {
              service.member.Email = (rss["Member"]["Memberemail"].ToString());
            }
            if (rss["Member"]["Membertype"] != null)
            {
              // Membertype is parsed to int and then mapped through UserProfile.getType. A
              // non-numeric value fails in the same way as Memberid.
              service.member.Type = UserProfile.getType(int.Parse(rss["Member"]["Membertype"].ToString()));
            }
          }
        }
        else{
          service.Status = false;
          service.message = "Connection error, please try again.";
        }
      }
      catch (Exception ex){
        service.Status = false;
        service.message = "something went wrong:" + ex.Message;
      }
      return service;
    }

    /// <summary>
    /// Sends a contact message as GET parameters together with the member's id and type, and
    /// reports the service's status and msg. The message text is inserted into the URL as given, so
    /// any escaping it needs has to happen before this call.
    /// </summary>
    public static async Task<MembersService> ContactUS(string Name, string Email,string Message, string MemberId, string memberType)
    {
      MembersService service = new MembersService();

      string url = Constants.contactusURL;

      // For example, the query becomes ?Name=x&Email=y&Message=hi&Id=5&Type=2 after contactusURL.
      // The id and type are passed as strings and sent exactly as received.
      url = url + "?Name="+ Name+ "&Email="+Email+ "&Message="+Message+"&Id="+ MemberId + "&Type=" + memberType;

      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss != null)
        {

          if (rss["status"] != null)
          {
            // Same success rule as register: only the string 1 is true.
            service.Status = rss["status"].ToString() == "1";
          }
          if (rss["msg"] != null)
          {
            service.message = rss["msg"].ToString();
          }
        }
        else
        {
          service.Status = false;
          service.message = "Connection error, please try again.";
        }
      }
      catch (Exception ex)
      {
        service.Status = false;
        service.message = "something went wrong:" + ex.Message;
      }
      return service;
    }
    /// <summary>
    /// Fetches all notifications and maps each entry under AllNotificationsRootJson to a
    /// Notifications object. Each object holds the texts plus the news, event, club, class photos
    /// and activity ids the notification refers to. Successful entries get no Status or Error
    /// assignment here; only failure entries set them. The response is indexed without a null
    /// check, so a timeout becomes a NullReferenceException that the catch reports as a single
    /// entry.
    /// </summary>
    public static async Task<Notifications[]> GetNotifications()
    {
      // One slot, so both failure paths can write index 0 without resizing.
      Notifications[] notifications = new Notifications[1];

      string url = Constants.AllNotificationsURL;

      try
      {
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // A present root must be an array. An object there makes the cast throw
        // InvalidCastException, which ends in the catch.
        if (rss[Constants.AllNotificationsRootJson] != null){
          JArray jsonarray = (JArray)rss[Constants.AllNotificationsRootJson];

          notifications = new Notifications[jsonarray.Count];

          for (int i = 0; i < jsonarray.Count; i++){

            Notifications _notif = new Notifications();
            // rss[root][i] is the same token as jsonarray[i]. Each field is read with ToString on
            // the indexer result, so a missing key gives null and throws NullReferenceException. A
            // JSON null value is a JValue whose ToString returns an empty string.
            _notif.NotificationId = (rss[Constants.AllNotificationsRootJson][i]["id"]).ToString();
            _notif.Title = (rss[Constants.AllNotificationsRootJson][i]["Title"]).ToString();
            _notif.Message = (rss[Constants.AllNotificationsRootJson][i]["Message"]).ToString();
            // Datecreated is kept as the raw string; no date parsing happens here, so its format
            // is whatever the service sends.
            _notif.Notificationdate = (rss[Constants.AllNotificationsRootJson][i]["Datecreated"]).ToString();
            _notif.Newsid = (rss[Constants.AllNotificationsRootJson][i]["Newsid"]).ToString();
            _notif.Eventid = (rss[Constants.AllNotificationsRootJson][i]["Eventid"]).ToString();
            _notif.Clubid = (rss[Constants.AllNotificationsRootJson][i]["Clubid"]).ToString();
            _notif.Classphotosid = (rss[Constants.AllNotificationsRootJson][i]["Classphotosid"]).ToString();
            _notif.Activityid = (rss[Constants.AllNotificationsRootJson][i]["Activityid"]).ToString();
            notifications[i] = _notif;
          }
        }
        else{
          Notifications _notif = new Notifications();
          _notif.Error = "no notifications found:";
          _notif.Status = false;
          notifications[0] = _notif;
        }
      }
      catch (Exception ex){
        Notifications _notif = new Notifications();
        _notif.Error = ex.Message;
        _notif.Status = false;
        notifications[0] = _notif;
      }

      return notifications;
    }

    /// <summary>
    /// Same mapping as GetNotifications, but for one member. The member is selected by the Id and
    /// Type query parameters, and the entries are read from MyNotificationsRootJson.
    /// </summary>
    public static async Task<Notifications[]> GetMemberNotifications(string MemberId, string Type)
    {
      Notifications[] notifications = new Notifications[1];

      // No separator is inserted before Id=, so MyNotificationsURL has to end with ? or & for the
      // query to parse. Type follows as the second parameter.
      string url = Constants.MyNotificationsURL + "Id=" + MemberId + "&Type=" + Type;

      try{
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss[Constants.MyNotificationsRootJson] != null){
          JArray jsonarray = (JArray)rss[Constants.MyNotificationsRootJson];

          notifications = new Notifications[jsonarray.Count];

          for (int i = 0; i < jsonarray.Count; i++){

            Notifications _notif = new Notifications();
            _notif.NotificationId = (rss[Constants.MyNotificationsRootJson][i]["id"]).ToString();
            _notif.Title = (rss[Constants.MyNotificationsRootJson][i]["Title"]).ToString();
            _notif.Message = (rss[Constants.MyNotificationsRootJson][i]["Message"]).ToString();
            _notif.Notificationdate = (rss[Constants.MyNotificationsRootJson][i]["Datecreated"]).ToString();
            _notif.Newsid = (rss[Constants.MyNotificationsRootJson][i]["Newsid"]).ToString();
            _notif.Eventid = (rss[Constants.MyNotificationsRootJson][i]["Eventid"]).ToString();
            _notif.Clubid = (rss[Constants.MyNotificationsRootJson][i]["Clubid"]).ToString();
            _notif.Classphotosid = (rss[Constants.MyNotificationsRootJson][i]["Classphotosid"]).ToString();
            _notif.Activityid = (rss[Constants.MyNotificationsRootJson][i]["Activityid"]).ToString();
            notifications[i] = _notif;
          }
        }
        else{
          Notifications _notif = new Notifications();
          _notif.Error = "no notifications found:";
          _notif.Status = false;
          notifications[0] = _notif;
        }
      }
      catch (Exception ex){
        Notifications _notif = new Notifications();
        _notif.Error = ex.Message;
        _notif.Status = false;
        notifications[0] = _notif;
      }

      return notifications;
    }

    /// <summary>
    /// Staff version of the member notifications loader. Only the URL constant differs, and the
    /// entries are read from the same MyNotificationsRootJson key.
    /// </summary>
    public static async Task<Notifications[]> GetStaffNotifications(string StaffId, string Type)
    {
      Notifications[] notifications = new Notifications[1];

      // As with the member version, staffNotificationsURL must end where Id= can follow directly.
      string url = Constants.staffNotificationsURL + "Id=" + StaffId + "&Type=" + Type;

      try{
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // The root key is shared with member notifications, so a staff response under any other
        // key lands in the 'no notifications found:' branch.
        if (rss[Constants.MyNotificationsRootJson] != null){
          JArray jsonarray = (JArray)rss[Constants.MyNotificationsRootJson];

          notifications = new Notifications[jsonarray.Count];

          for (int i = 0; i < jsonarray.Count; i++){

            Notifications _notif = new Notifications();
            _notif.NotificationId = (rss[Constants.MyNotificationsRootJson][i]["id"]).ToString();
            _notif.Title = (rss[Constants.MyNotificationsRootJson][i]["Title"]).ToString();
            _notif.Message = (rss[Constants.MyNotificationsRootJson][i]["Message"]).ToString();
            _notif.Notificationdate = (rss[Constants.MyNotificationsRootJson][i]["Datecreated"]).ToString();
            _notif.Newsid = (rss[Constants.MyNotificationsRootJson][i]["Newsid"]).ToString();
            _notif.Eventid = (rss[Constants.MyNotificationsRootJson][i]["Eventid"]).ToString();
            _notif.Clubid = (rss[Constants.MyNotificationsRootJson][i]["Clubid"]).ToString();
            _notif.Classphotosid = (rss[Constants.MyNotificationsRootJson][i]["Classphotosid"]).ToString();
            _notif.Activityid = (rss[Constants.MyNotificationsRootJson][i]["Activityid"]).ToString();
            notifications[i] = _notif;
          }
        }
        else{
          Notifications _notif = new Notifications();
          _notif.Error = "no notifications found:";
          _notif.Status = false;
          notifications[0] = _notif;
        }
      }
      catch (Exception ex){
        Notifications _notif = new Notifications();
        _notif.Error = ex.Message;
        _notif.Status = false;
        notifications[0] = _notif;
      }

      return notifications;
    }

    /// <summary>
    /// Loads the staff list and maps each entry into a Staff object with Status true. Each entry
    /// carries numeric ids, a creation date, positions and category names in three variants.
    /// Parsing is strict throughout, so one malformed entry sends the whole request to the catch.
    /// </summary>
    public static async Task<Staff[]> GetStaff()
    {
      Staff[] staffs = new Staff[1];

      string url = Constants.staffURL;

      try{
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss[Constants.staffRootJson] != null){
          JArray jsonarray = (JArray)rss[Constants.staffRootJson];

          staffs = new Staff[jsonarray.Count];

          for (int i = 0; i < jsonarray.Count; i++){

            Staff _staff = new Staff();
            // int.Parse rejects an empty or non-numeric Staffid with FormatException and a value
            // beyond int range with OverflowException. Either one ends the loop in the catch,
            // which overwrites slot 0 of the new array.
            _staff.Staffid = int.Parse(rss[Constants.staffRootJson][i]["Staffid"].ToString());
            _staff.Staffname = (rss[Constants.staffRootJson][i]["Staffname"]).ToString();
            _staff.Staffphone = (rss[Constants.staffRootJson][i]["Staffphone"]).ToString();
            // The JSON key is Email while the property is Staffemail.
            _staff.Staffemail = (rss[Constants.staffRootJson][i]["Email"]).ToString();
            _staff.Image = rss[Constants.staffRootJson][i]["Image"].ToString();
            _staff.Imagelink = rss[Constants.staffRootJson][i]["Imagelink"].ToString();
            // DateTime.Parse uses the device's current culture, so an ambiguous day/month string
            // can be read differently on devices with different cultures. An unparseable string
            // throws.
            _staff.Datecreated = DateTime.Parse(rss[Constants.staffRootJson][i]["Datecreated"].ToString());
                    _staff.Categoryid = int.Parse(rss[Constants.staffRootJson][i]["Categoryid"].ToString());
            _staff.Staffposition = (rss[Constants.staffRootJson][i]["Staffposition"]).ToString();
            // Positions and category names come in default, Fr and Ar variants. All three are
            // stored, and no language is chosen here.
            _staff.StaffpositionFr = (rss[Constants.staffRootJson][i]["StaffpositionFr"]).ToString();
            _staff.StaffpositionAr = (rss[Constants.staffRootJson][i]["StaffpositionAr"]).ToString();
            _staff.Staffcode = (rss[Constants.staffRootJson][i]["Staffcode"]).ToString();
                    _staff.Categoryname = (rss[Constants.staffRootJson][i]["Categoryname"]).ToString();
                    _staff.CategorynameAr = (rss[Constants.staffRootJson][i]["CategorynameAr"]).ToString();
                    _staff.CategorynameFr = (rss[Constants.staffRootJson][i]["CategorynameFr"]).ToString();

                    // Status true and an empty Error mark a mapped entry; failure entries set
                    // Status false and a reason.
                    _staff.Status = true;
            _staff.Error = "";
            staffs[i] = _staff;
          }
        }
        else{
          Staff _staff = new Staff();
          _staff.Error = "no staff data found:";
          _staff.Status = false;
          staffs[0] = _staff;
        }
      }
      catch (Exception ex){
        Staff _staff = new Staff();
        _staff.Error = ex.Message;
        _staff.Status = false;
        staffs[0] = _staff;
      }

      return staffs;
    }

    /// <summary>
    /// Loads the page with the given id. The service answers with an array, so the result can hold
    /// several strictly parsed Pages or one failure entry.
    /// </summary>
    public static async Task<Pages[]> GetPage(int PageId)
    {
      Pages[] pages = new Pages[1];

      // Pageid= is appended with no separator, so pagesURL supplies the ? or &. Unlike the content
      // loaders below, a PageId of 0 is still sent.
      string url = Constants.pagesURL+"Pageid="+ PageId;

      try
      {
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss[Constants.pagesRootJson] != null)
        {
          JArray jsonarray = (JArray)rss[Constants.pagesRootJson];

          pages = new Pages[jsonarray.Count];

          for (int i = 0; i < jsonarray.Count; i++)
          {

            Pages _pages = new Pages();
            _pages.Pageid = int.Parse(rss[Constants.pagesRootJson][i]["Pageid"].ToString());
            _pages.Pagetitle = (rss[Constants.pagesRootJson][i]["Pagetitle"]).ToString();
            _pages.Pagedescription = (rss[Constants.pagesRootJson][i]["Pagedescription"]).ToString();
            _pages.Pagelongdescription = (rss[Constants.pagesRootJson][i]["Pagelongdescription"]).ToString();
            _pages.Image = rss[Constants.pagesRootJson][i]["Image"].ToString();
            _pages.Imagelink = rss[Constants.pagesRootJson][i]["Imagelink"].ToString();
            // Parsed with the current culture like the staff creation date; a value that does not
            // parse throws and fails the whole list.
            _pages.Datecreated = DateTime.Parse(rss[Constants.pagesRootJson][i]["Datecreated"].ToString());
            _pages.Pagecode = (rss[Constants.pagesRootJson][i]["Pagecode"]).ToString();
            // Youtubevideo is kept as the raw string the service returns.
            _pages.Youtubevideo = (rss[Constants.pagesRootJson][i]["Youtubevideo"]).ToString();
                    _pages.Status = true;
            _pages.Error = "";
            pages[i] = _pages;
          }
        }
        else
        {
          Pages _pages = new Pages();
          _pages.Error = "no page data found:";
          _pages.Status = false;
          pages[0] = _pages;
        }
      }
      catch (Exception ex)
      {
        Pages _pages = new Pages();
        _pages.Error = ex.Message;
        _pages.Status = false;
        pages[0] = _pages;
      }

      return pages;
    }

    /// <summary>
    /// Loads a page of news items, optionally narrowed by news id, page id and category id, in the
    /// requested language. The items are wrapped together with the paging counters in a
    /// NewsService. listnews is always assigned: the mapped items on success, or a single failure
    /// entry otherwise, with Status and Error mirrored on the service object.
    /// </summary>
    public static async Task<NewsService> GetNews(int PageId,int CategoryId, int Newsid,string Langs)
    {
      NewsService newservice = new NewsService();

      // One slot reserved for a failure entry. The success path replaces it with an array sized to
      // the item count.
      News[] news = new News[1];

      string url = Constants.newsURL;
      // Zero means no filter: each id is added only when non-zero. Every parameter starts with &,
      // so newsURL must already contain a ? and a first parameter. Example: GetNews(0, 3, 0, "2")
      // requests newsURL + &Categoryid=3&L=2.
      if (Newsid != 0)
        url = url+"&Newsid=" + Newsid;

      if (PageId != 0)
        url = url + "&Pageid=" + PageId;

      if (CategoryId != 0)
        url = url + "&Categoryid=" + CategoryId;

      // The language is always sent, as the raw string given, even when it is empty.
      url = url + "&L=" + Langs;
      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // Utils.MyIsNullOrEmpty decides whether the root counts as empty, and when it does the
        // result is the 'no news found:' failure. A null response throws on this indexer first and
        // is reported through the catch.
        if (!Utils.MyIsNullOrEmpty(rss[Constants.NewsRootJson]))
        {
          // The cast requires an array, and count sizes the result exactly. If the helper accepts
          // an empty array, listnews is an empty array and Status is true.
          var count = ((JArray)rss[Constants.NewsRootJson]).Count;
          news = new News[count];

          for (int i = 0; i < count; i++){
            News _news = new News();
            _news.NewsId = (rss[Constants.NewsRootJson][i]["Newsid"]).ToString();
            _news.Title = (rss[Constants.NewsRootJson][i]["Title"]).ToString();
            _news.Description = (rss[Constants.NewsRootJson][i]["Description"]).ToString();
            _news.Longdescription = (rss[Constants.NewsRootJson][i]["Longdescription"]).ToString();
            _news.Newsdate = (rss[Constants.NewsRootJson][i]["Newsdate"]).ToString();
            int category = 0;
            // TryParse leaves 0 when Categoryid is empty or non-numeric, so a bad id does not fail
            // the item. Language is converted the same lenient way.
            int.TryParse((rss[Constants.NewsRootJson][i]["Categoryid"]).ToString(), out category);
            _news.Categoryid = category;
            int Language = 0;
            int.TryParse((rss[Constants.NewsRootJson][i]["Language"]).ToString(), out Language);
            _news.Language = Language;
            _news.Path = (rss[Constants.NewsRootJson][i]["Path"]).ToString();

                    // Unlike the category names, images and videos are required. A missing images
                    // key makes the cast null and Count throws, failing the whole request.
                    int j = ((JArray)rss[Constants.NewsRootJson][i]["images"]).Count;
                    var galleryImages = new List<Images>();
                    for (int k = 0; k < j; k++){

                        var i1 = new Images();
                        // N, H and F are copied as strings for each image, in array order.
                        i1.N = (rss[Constants.NewsRootJson][i]["images"][k]["N"]).ToString();
                        i1.H = (rss[Constants.NewsRootJson][i]["images"][k]["H"]).ToString();
                        i1.F = (rss[Constants.NewsRootJson][i]["images"][k]["F"]).ToString();
                        galleryImages.Add(i1);
                    }
                    if (galleryImages != null)
                        _news.images = galleryImages;

                    // The videos array is read the same way: D, H and URL are copied as strings in
                    // array order.
                    j = ((JArray)rss[Constants.NewsRootJson][i]["videos"]).Count;
                    var galleryvideos = new List<Videos>();
                    for (int k = 0; k < j; k++)
                    {

                        var v1 = new Videos();
                        v1.D = (rss[Constants.NewsRootJson][i]["videos"][k]["D"]).ToString();
                        v1.H = (rss[Constants.NewsRootJson][i]["videos"][k]["H"]).ToString();
                        v1.URL = (rss[Constants.NewsRootJson][i]["videos"][k]["URL"]).ToString();
                        galleryvideos.Add(v1);
                    }
                    if (galleryvideos != null)
                        _news.videos = galleryvideos;

                    // The three category names are optional and default to empty strings.
                    // SelectToken returns null when a key is absent.
                    if (rss[Constants.NewsRootJson][i].SelectToken("Category") != null)
                    {
                        _news.Category = (rss[Constants.NewsRootJson][i]["Category"]).ToString();
                    }
                    else
                    {
                        _news.Category = "";
                    }
                    if (rss[Constants.NewsRootJson][i].SelectToken("Categoryfr") != null)
                    {
                        _news.Categoryfr = (rss[Constants.NewsRootJson][i]["Categoryfr"]).ToString();
                    }
                    else
                    {
                        _news.Categoryfr = "";
                    }
                    if (rss[Constants.NewsRootJson][i].SelectToken("Categoryar") != null)
                    {
                        _news.Categoryar = (rss[Constants.NewsRootJson][i]["Categoryar"]).ToString();
                    }
                    else
                    {
                        _news.Categoryar = "";
                    }
                    // Each mapped item gets Status true and an empty Error. A failure entry has
                    // the same shape but Status false.
                    _news.Status = true;
            _news.Error = "";
            news[i] = _news;
          }

          // The list and the success flag are set before the paging counters are read, so a later
          // paging failure overwrites both in the catch.
          newservice.listnews = news;
          newservice.Status = true;
          newservice.Error = "";

          

          // Paging counters are optional and keep their defaults when absent. A present
          // non-numeric value makes int.Parse throw; the catch then replaces the already built
          // listnews with a single failure entry and sets Status false.
          if (rss["Totalrows"] != null)
          {
            newservice.Totalrows = int.Parse(rss["Totalrows"].ToString());
          }
          if (rss["Page"] != null)
          {
            newservice.Page = int.Parse(rss["Page"].ToString());
          }
          if (rss["NbofPages"] != null)
          {
            newservice.NbofPages = int.Parse(rss["NbofPages"].ToString());
          }
        }
        else{
          // The failure entry's text is also copied to newservice.Error, so the reason can be read
          // from the wrapper or from the entry.
          News _news = new News();
          _news.Error = "no news found:";
          _news.Status = false;
          news[0] = _news;

          newservice.listnews = news;
          newservice.Status = false;  
          newservice.Error = _news.Error;
        }
      }
      catch (Exception ex){
        // The catch writes to slot 0 of news, which may already be the full-size array if the
        // failure came inside the loop. listnews is reassigned to that array either way.
        News _news = new News();
        _news.Error = ex.Message;
        _news.Status = false;
        news[0] = _news;
        newservice.listnews = news;
        newservice.Status = false;
        newservice.Error = _news.Error;
      }

      return newservice;
    }

    /// <summary>
    /// Same flow as GetNews, but for events: optional id filters and language, required images and
    /// videos arrays, optional category names and paging counters. The results go into an
    /// EventsService.
    /// </summary>
    public static async Task<EventsService> GetEvents(int PageId, int CategoryId, int Eventid, string Langs)
    {
      EventsService eventservice = new EventsService();

      Events[] events = new Events[1];

      string url = Constants.eventsURL;
      // Eventid, Pageid and Categoryid are each sent only when non-zero, all with a leading &, so
      // eventsURL must already hold a query.
      if (Eventid != 0)
        url = url+"&Eventid=" + Eventid;

      if (PageId != 0)
        url = url + "&Pageid=" + PageId;

      if (CategoryId != 0)
        url = url + "&Categoryid=" + CategoryId;

      // L is always appended last, whatever the filters.
      url = url + "&L=" + Langs;
      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // Same gate as in GetNews: a root the helper rejects gives the 'no events found:' failure,
        // and a null response throws here into the catch.
        if (!Utils.MyIsNullOrEmpty(rss[Constants.EventsRootJson]))
        {
          var count = ((JArray)rss[Constants.EventsRootJson]).Count;
          events = new Events[count];

          for (int i = 0; i < count; i++){
            Events _events = new Events();
            // EventId and Eventdate are kept as strings. Only Categoryid and Language are
            // converted to ints, and a failed conversion gives 0.
            _events.EventId = (rss[Constants.EventsRootJson][i]["Eventid"]).ToString();
            _events.Title = (rss[Constants.EventsRootJson][i]["Title"]).ToString();
            _events.Description = (rss[Constants.EventsRootJson][i]["Description"]).ToString();
            _events.Longdescription = (rss[Constants.EventsRootJson][i]["Longdescription"]).ToString();
            _events.Eventdate = (rss[Constants.EventsRootJson][i]["Eventdate"]).ToString();
            int category = 0;
            int.TryParse((rss[Constants.EventsRootJson][i]["Categoryid"]).ToString(), out category);
            _events.Categoryid = category;
            int Language = 0;
            int.TryParse((rss[Constants.EventsRootJson][i]["Language"]).ToString(), out Language);
            _events.Language = Language;
            _events.Path = (rss[Constants.EventsRootJson][i]["Path"]).ToString();
                    // Both images and videos must be arrays on every event, possibly empty. A
                    // missing one fails the whole list.
                    int j = ((JArray)rss[Constants.EventsRootJson][i]["images"]).Count;
                    var galleryImages = new List<Images>();
                    for (int k = 0; k < j; k++){

                        var i1 = new Images();
                        i1.N = (rss[Constants.EventsRootJson][i]["images"][k]["N"]).ToString();
                        i1.H = (rss[Constants.EventsRootJson][i]["images"][k]["H"]).ToString();
                        i1.F = (rss[Constants.EventsRootJson][i]["images"][k]["F"]).ToString();
                        galleryImages.Add(i1);
                    }
                    if (galleryImages != null)
                        _events.images = galleryImages;

                    
                    j = ((JArray)rss[Constants.EventsRootJson][i]["videos"]).Count;
                    var galleryvideos = new List<Videos>();
                    for (int k = 0; k < j; k++)
                    {

                        var v1 = new Videos();
                        v1.D = (rss[Constants.EventsRootJson][i]["videos"][k]["D"]).ToString();
                        v1.H = (rss[Constants.EventsRootJson][i]["videos"][k]["H"]).ToString();
                        v1.URL = (rss[Constants.EventsRootJson][i]["videos"][k]["URL"]).ToString();
                        galleryvideos.Add(v1);
                    }
                    if (galleryvideos != null)
                        _events.videos = galleryvideos;

                    // Category names default to empty strings when the keys are absent, as in the
                    // news loader.
                    if (rss[Constants.EventsRootJson][i].SelectToken("Category") != null)
                    {
                        _events.Category = (rss[Constants.EventsRootJson][i]["Category"]).ToString();
                    }
                    else{_events.Category = "";}
                    if (rss[Constants.EventsRootJson][i].SelectToken("Categoryfr") != null)
                    {
                        _events.Categoryfr = (rss[Constants.EventsRootJson][i]["Categoryfr"]).ToString();
                    }
                    else{_events.Categoryfr = "";}
                    if (rss[Constants.EventsRootJson][i].SelectToken("Categoryar") != null)
                    {
                        _events.Categoryar = (rss[Constants.EventsRootJson][i]["Categoryar"]).ToString();
                    }
                    else{_events.Categoryar = "";}
                    _events.Status = true;
            _events.Error = "";
            events[i] = _events;
          }

          eventservice.listevents = events;
          eventservice.Status = true;
          eventservice.Error = "";

          // Totalrows, Page and NbofPages follow the same rule as in GetNews: optional, but parsed
          // strictly when present.
          if (rss["Totalrows"] != null)
          {
            eventservice.Totalrows = int.Parse(rss["Totalrows"].ToString());
          }
          if (rss["Page"] != null)
          {
            eventservice.Page = int.Parse(rss["Page"].ToString());
          }
          if (rss["NbofPages"] != null)
          {
            eventservice.NbofPages = int.Parse(rss["NbofPages"].ToString());
          }
        }
        else{
          // The failure entry carries 'no events found:', and the same text goes to
          // eventservice.Error.
          Events _events = new Events();
          _events.Error = "no events found:";
          _events.Status = false;
          events[0] = _events;

          eventservice.listevents = events;
          eventservice.Status = false;
          eventservice.Error = _events.Error;
        }
      }
      catch (Exception ex){
        Events _events = new Events();
        _events.Error = ex.Message;
        _events.Status = false;
        events[0] = _events;
        eventservice.listevents = events;
        eventservice.Status = false;
        eventservice.Error = _events.Error;
      }

      return eventservice;
    }


    /// <summary>
    /// Activities loader with the same shape as GetNews: optional filters, language, required media
    /// arrays, optional category names, paging counters and the same failure entries.
    /// </summary>
    public static async Task<ActivitiesService> GetActivities(int PageId, int CategoryId, int Activityid, string Langs)
    {
      ActivitiesService activitiesservice = new ActivitiesService();

      Activities[] activities = new Activities[1];

      string url = Constants.activitiesURL;
      // The id filter is sent as Activityid, and zero skips it like the other filters.
      if (Activityid != 0)
        url = url + "&Activityid=" + Activityid;

      if (PageId != 0)
        url = url + "&Pageid=" + PageId;

      if (CategoryId != 0)
        url = url + "&Categoryid=" + CategoryId;

      url = url + "&L=" + Langs;
      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // A root the helper rejects yields 'no activities found:'. A null response throws on this
        // indexer into the catch.
        if (!Utils.MyIsNullOrEmpty(rss[Constants.ActivitiesRootJson]))
        {
          var count = ((JArray)rss[Constants.ActivitiesRootJson]).Count;
          activities = new Activities[count];

          for (int i = 0; i < count; i++)
          {
            Activities _activities = new Activities();
            // The id and the Activitydate text are copied as strings without conversion.
            _activities.ActivityId = (rss[Constants.ActivitiesRootJson][i]["Activityid"]).ToString();
            _activities.Title = (rss[Constants.ActivitiesRootJson][i]["Title"]).ToString();
            _activities.Description = (rss[Constants.ActivitiesRootJson][i]["Description"]).ToString();
            _activities.Longdescription = (rss[Constants.ActivitiesRootJson][i]["Longdescription"]).ToString();
            _activities.Activitydate = (rss[Constants.ActivitiesRootJson][i]["Activitydate"]).ToString();
            int category = 0;
            int.TryParse((rss[Constants.ActivitiesRootJson][i]["Categoryid"]).ToString(), out category);
            _activities.Categoryid = category;
            int Language = 0;
            int.TryParse((rss[Constants.ActivitiesRootJson][i]["Language"]).ToString(), out Language);
            _activities.Language = Language;
            _activities.Path = (rss[Constants.ActivitiesRootJson][i]["Path"]).ToString();
                    // As in the other loaders, each activity needs images and videos arrays, or
                    // the whole request fails.
                    int j = ((JArray)rss[Constants.ActivitiesRootJson][i]["images"]).Count;
                    var galleryImages = new List<Images>();
                    for (int k = 0; k < j; k++){

                        var i1 = new Images();
                        i1.N = (rss[Constants.ActivitiesRootJson][i]["images"][k]["N"]).ToString();
                        i1.H = (rss[Constants.ActivitiesRootJson][i]["images"][k]["H"]).ToString();
                        i1.F = (rss[Constants.ActivitiesRootJson][i]["images"][k]["F"]).ToString();
                        galleryImages.Add(i1);
                    }
                    if (galleryImages != null)
                        _activities.images = galleryImages;

                    j = ((JArray)rss[Constants.ActivitiesRootJson][i]["videos"]).Count;
                    var galleryvideos = new List<Videos>();
                    for (int k = 0; k < j; k++)
                    {

                        var v1 = new Videos();
                        v1.D = (rss[Constants.ActivitiesRootJson][i]["videos"][k]["D"]).ToString();
                        v1.H = (rss[Constants.ActivitiesRootJson][i]["videos"][k]["H"]).ToString();
                        v1.URL = (rss[Constants.ActivitiesRootJson][i]["videos"][k]["URL"]).ToString();
                        galleryvideos.Add(v1);
                    }
                    if (galleryvideos != null)
                        _activities.videos = galleryvideos;

                    if (rss[Constants.ActivitiesRootJson][i].SelectToken("Category") != null)
                    {
                        _activities.Category = (rss[Constants.ActivitiesRootJson][i]["Category"]).ToString();
                    }
                    else{_activities.Category = "";}
                    if (rss[Constants.ActivitiesRootJson][i].SelectToken("Categoryfr") != null)
                    {
                        _activities.Categoryfr = (rss[Constants.ActivitiesRootJson][i]["Categoryfr"]).ToString();
                    }
                    else{_activities.Categoryfr = "";}
                    if (rss[Constants.ActivitiesRootJson][i].SelectToken("Categoryar") != null)
                    {
                        _activities.Categoryar = (rss[Constants.ActivitiesRootJson][i]["Categoryar"]).ToString();
                    }
                    else{_activities.Categoryar = "";}
                    _activities.Status = true;
            _activities.Error = "";
            activities[i] = _activities;
          }

          activitiesservice.listactivities = activities;
          activitiesservice.Status = true;
          activitiesservice.Error = "";

          // Paging values follow the optional-but-strict rule: a malformed one discards the mapped
          // list in the catch.
          if (rss["Totalrows"] != null)
          {
            activitiesservice.Totalrows = int.Parse(rss["Totalrows"].ToString());
          }
          if (rss["Page"] != null)
          {
            activitiesservice.Page = int.Parse(rss["Page"].ToString());
          }
          if (rss["NbofPages"] != null)
          {
            activitiesservice.NbofPages = int.Parse(rss["NbofPages"].ToString());
          }
        }
        else{
          Activities _activities = new Activities();
          _activities.Error = "no activities found:";
          _activities.Status = false;
          activities[0] = _activities;

          activitiesservice.listactivities = activities;
          activitiesservice.Status = false;
          activitiesservice.Error = _activities.Error;
        }
      }
      catch (Exception ex){
        Activities _activities = new Activities();
        _activities.Error = ex.Message;
        _activities.Status = false;
        activities[0] = _activities;
        activitiesservice.listactivities = activities;
        activitiesservice.Status = false;
        activitiesservice.Error = _activities.Error;
      }

      return activitiesservice;
    }

    /// <summary>
    /// Class photos loader with the same shape as GetNews. Its id filter is sent as Classphotosid,
    /// and its date comes from Classphotodate.
    /// </summary>
    public static async Task<ClassphotosService> GetClassPhotos(int PageId, int CategoryId, int Classphotoid, string Langs)
    {
      ClassphotosService service = new ClassphotosService();

      Classphotos[] classphotos = new Classphotos[1];

      string url = Constants.classphotosURL;
      // The query key Classphotosid matches the id key read from each item.
      if (Classphotoid != 0)
        url = url + "&Classphotosid=" + Classphotoid;

      if (PageId != 0)
        url = url + "&Pageid=" + PageId;

      if (CategoryId != 0)
        url = url + "&Categoryid=" + CategoryId;

      url = url + "&L=" + Langs;
      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // A root the helper rejects yields 'no classphotos found:'. A null response throws here
        // and is reported by the catch.
        if (!Utils.MyIsNullOrEmpty(rss[Constants.ClassphotosRootJson]))
        {
          var count = ((JArray)rss[Constants.ClassphotosRootJson]).Count;
          classphotos = new Classphotos[count];

          for (int i = 0; i < count; i++)
          {
            Classphotos _Classphotos = new Classphotos();
            // The id is read from Classphotosid into ClassphotoId and kept as a string.
            _Classphotos.ClassphotoId = (rss[Constants.ClassphotosRootJson][i]["Classphotosid"]).ToString();
            _Classphotos.Title = (rss[Constants.ClassphotosRootJson][i]["Title"]).ToString();
            _Classphotos.Description = (rss[Constants.ClassphotosRootJson][i]["Description"]).ToString();
            _Classphotos.Longdescription = (rss[Constants.ClassphotosRootJson][i]["Longdescription"]).ToString();
            // The date stays the raw string from Classphotodate.
            _Classphotos.Classphotodate = (rss[Constants.ClassphotosRootJson][i]["Classphotodate"]).ToString();
            int category = 0;
            int.TryParse((rss[Constants.ClassphotosRootJson][i]["Categoryid"]).ToString(), out category);
            _Classphotos.Categoryid = category;
            int Language = 0;
            int.TryParse((rss[Constants.ClassphotosRootJson][i]["Language"]).ToString(), out Language);
            _Classphotos.Language = Language;
            _Classphotos.Path = (rss[Constants.ClassphotosRootJson][i]["Path"]).ToString();
                    int j = ((JArray)rss[Constants.ClassphotosRootJson][i]["images"]).Count;
                    var galleryImages = new List<Images>();
                    for (int k = 0; k < j; k++){

                        var i1 = new Images();
                        i1.N = (rss[Constants.ClassphotosRootJson][i]["images"][k]["N"]).ToString();
                        i1.H = (rss[Constants.ClassphotosRootJson][i]["images"][k]["H"]).ToString();
                        i1.F = (rss[Constants.ClassphotosRootJson][i]["images"][k]["F"]).ToString();
                        galleryImages.Add(i1);
                    }
                    if (galleryImages != null)
                        _Classphotos.images = galleryImages;

                    j = ((JArray)rss[Constants.ClassphotosRootJson][i]["videos"]).Count;
                    var galleryvideos = new List<Videos>();
                    for (int k = 0; k < j; k++)
                    {

                        var v1 = new Videos();
                        v1.D = (rss[Constants.ClassphotosRootJson][i]["videos"][k]["D"]).ToString();
                        v1.H = (rss[Constants.ClassphotosRootJson][i]["videos"][k]["H"]).ToString();
                        v1.URL = (rss[Constants.ClassphotosRootJson][i]["videos"][k]["URL"]).ToString();
                        galleryvideos.Add(v1);
                    }
                    if (galleryvideos != null)
                        _Classphotos.videos = galleryvideos;

                    if (rss[Constants.ClassphotosRootJson][i].SelectToken("Category") != null)
                    {
                        _Classphotos.Category = (rss[Constants.ClassphotosRootJson][i]["Category"]).ToString();
                    }
                    else{_Classphotos.Category = "";}
                    if (rss[Constants.ClassphotosRootJson][i].SelectToken("Categoryfr") != null)
                    {
                        _Classphotos.Categoryfr = (rss[Constants.ClassphotosRootJson][i]["Categoryfr"]).ToString();
                    }
                    else{_Classphotos.Categoryfr = "";}
                    if (rss[Constants.ClassphotosRootJson][i].SelectToken("Categoryar") != null)
                    {
                        _Classphotos.Categoryar = (rss[Constants.ClassphotosRootJson][i]["Categoryar"]).ToString();
                    }
                    else{_Classphotos.Categoryar = "";}
                    _Classphotos.Status = true;
            _Classphotos.Error = "";
            classphotos[i] = _Classphotos;
          }

          service.listclassphotos = classphotos;
          service.Status = true;
          service.Error = "";

          if (rss["Totalrows"] != null)
          {
            service.Totalrows = int.Parse(rss["Totalrows"].ToString());
          }
          if (rss["Page"] != null)
          {
            service.Page = int.Parse(rss["Page"].ToString());
          }
          if (rss["NbofPages"] != null)
          {
            service.NbofPages = int.Parse(rss["NbofPages"].ToString());
          }
        }
        else{
          Classphotos _Classphotos = new Classphotos();
          _Classphotos.Error = "no classphotos found:";
          _Classphotos.Status = false;
          classphotos[0] = _Classphotos;

          service.listclassphotos = classphotos;
          service.Status = false;
          service.Error = _Classphotos.Error;
        }
      }
      catch (Exception ex){
        Classphotos _Classphotos = new Classphotos();
        _Classphotos.Error = ex.Message;
        _Classphotos.Status = false;
        classphotos[0] = _Classphotos;
        service.listclassphotos = classphotos;
        service.Status = false;
        service.Error = _Classphotos.Error;
      }

      return service;
    }

    /// <summary>
    /// Clubs loader with the same shape as GetNews, wrapping the results and paging counters in a
    /// ClubsService.
    /// </summary>
    public static async Task<ClubsService> GetClubs(int PageId, int CategoryId, int Clubid, string Langs)
    {
      ClubsService service = new ClubsService();

      Clubs[] clubs = new Clubs[1];

      string url = Constants.clubsURL;
      // The id filter is sent as Clubid and skipped when zero.
      if (Clubid != 0)
        url = url + "&Clubid=" + Clubid;

      if (PageId != 0)
        url = url + "&Pageid=" + PageId;

      if (CategoryId != 0)
        url = url + "&Categoryid=" + CategoryId;

      url = url + "&L=" + Langs;
      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // A root the helper rejects yields 'no clubs found:'. A null response throws here and is
        // reported by the catch.
        if (!Utils.MyIsNullOrEmpty(rss[Constants.ClubsRootJson]))
        {
          var count = ((JArray)rss[Constants.ClubsRootJson]).Count;
          clubs = new Clubs[count];

          for (int i = 0; i < count; i++)
          {
            Clubs _clubs = new Clubs();
            _clubs.ClubId = (rss[Constants.ClubsRootJson][i]["Clubid"]).ToString();
            _clubs.Title = (rss[Constants.ClubsRootJson][i]["Title"]).ToString();
            _clubs.Description = (rss[Constants.ClubsRootJson][i]["Description"]).ToString();
            _clubs.Longdescription = (rss[Constants.ClubsRootJson][i]["Longdescription"]).ToString();
            // The date is read from the Clubsdate key into Clubdate. That key is required, since
            // ToString on a missing one throws.
            _clubs.Clubdate = (rss[Constants.ClubsRootJson][i]["Clubsdate"]).ToString();
            int category = 0;
            int.TryParse((rss[Constants.ClubsRootJson][i]["Categoryid"]).ToString(), out category);
            _clubs.Categoryid = category;
            int Language = 0;
            int.TryParse((rss[Constants.ClubsRootJson][i]["Language"]).ToString(), out Language);
            _clubs.Language = Language;
            _clubs.Path = (rss[Constants.ClubsRootJson][i]["Path"]).ToString();
                    int j = ((JArray)rss[Constants.ClubsRootJson][i]["images"]).Count;
                    var galleryImages = new List<Images>();
                    for (int k = 0; k < j; k++){

                        var i1 = new Images();
                        i1.N = (rss[Constants.ClubsRootJson][i]["images"][k]["N"]).ToString();
                        i1.H = (rss[Constants.ClubsRootJson][i]["images"][k]["H"]).ToString();
                        i1.F = (rss[Constants.ClubsRootJson][i]["images"][k]["F"]).ToString();
                        galleryImages.Add(i1);
                    }
                    if (galleryImages != null)
                        _clubs.images = galleryImages;

                    j = ((JArray)rss[Constants.ClubsRootJson][i]["videos"]).Count;
                    var galleryvideos = new List<Videos>();
                    for (int k = 0; k < j; k++)
                    {

                        var v1 = new Videos();
                        v1.D = (rss[Constants.ClubsRootJson][i]["videos"][k]["D"]).ToString();
                        v1.H = (rss[Constants.ClubsRootJson][i]["videos"][k]["H"]).ToString();
                        v1.URL = (rss[Constants.ClubsRootJson][i]["videos"][k]["URL"]).ToString();
                        galleryvideos.Add(v1);
                    }
                    if (galleryvideos != null)
                        _clubs.videos = galleryvideos;

                    if (rss[Constants.ClubsRootJson][i].SelectToken("Category") != null)
                    {
                        _clubs.Category = (rss[Constants.ClubsRootJson][i]["Category"]).ToString();
                    }
                    else{_clubs.Category = "";}
                    if (rss[Constants.ClubsRootJson][i].SelectToken("Categoryfr") != null)
                    {
                        _clubs.Categoryfr = (rss[Constants.ClubsRootJson][i]["Categoryfr"]).ToString();
                    }
                    else{_clubs.Categoryfr = "";}
                    if (rss[Constants.ClubsRootJson][i].SelectToken("Categoryar") != null)
                    {
                        _clubs.Categoryar = (rss[Constants.ClubsRootJson][i]["Categoryar"]).ToString();
                    }
                    else{_clubs.Categoryar = "";}
                    _clubs.Status = true;
            _clubs.Error = "";
            clubs[i] = _clubs;
          }

          service.listclubs = clubs;
          service.Status = true;
          service.Error = "";

          // Paging values are optional but parsed strictly, as in the other list loaders.
          if (rss["Totalrows"] != null)
          {
            service.Totalrows = int.Parse(rss["Totalrows"].ToString());
          }
          if (rss["Page"] != null)
          {
            service.Page = int.Parse(rss["Page"].ToString());
          }
          if (rss["NbofPages"] != null)
          {
            service.NbofPages = int.Parse(rss["NbofPages"].ToString());
          }
        }
        else{
          Clubs _clubs = new Clubs();
          _clubs.Error = "no clubs found:";
          _clubs.Status = false;
          clubs[0] = _clubs;

          service.listclubs = clubs;
          service.Status = false;
          service.Error = _clubs.Error;
        }
      }
      catch (Exception ex){
        Clubs _clubs = new Clubs();
        _clubs.Error = ex.Message;
        _clubs.Status = false;
        clubs[0] = _clubs;
        service.listclubs = clubs;
        service.Status = false;
        service.Error = _clubs.Error;
      }

      return service;
    }

    /// <summary>
    /// Builds the dynamic menu from the menus service. Each top-level entry becomes a Category, and
    /// each of its submenu entries becomes a Menuitem linked back to that category. Titles and page
    /// ids are taken from the fields for the chosen language. Items accumulate in menu.DataItems
    /// and categories in menu.CategoryItems, in response order.
    /// </summary>
    public async static Task<DynamicMenuData> GetMenu(int lang)
    {
      // The same menu object collects everything, including whatever was added before a failure.
      DynamicMenuData menu = new DynamicMenuData();

      string url = Constants.menusURL;

      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // A missing root gives status false with 'no menu data found:'. A present root must be an
        // array, or the cast throws into the catch. A null response throws on this indexer.
        if (rss[Constants.menusRootJson] != null){
          JArray jsonarray = (JArray)rss[Constants.menusRootJson];

          for (int i = 0; i < jsonarray.Count; i++){
            Category category = new Category();
            // lang selects the title field: 1 reads Menuname, 2 Menunamefr, 3 Menunamear. Any
            // other value leaves the category's id and title unset and skips the item branches
            // below, so blank items are still added.
            if (lang == 1){
              // CategoryId is the 1-based position in the response, not an id from the service:
              // the third top-level entry gets 3.
              category.CategoryId = (i + 1);
              category.CategoryTitle = (rss[Constants.menusRootJson][i]["Menuname"]).ToString();
              category.IconSource = "arrowright.png";
            } else if (lang == 2){
              category.CategoryId = (i + 1);
              category.CategoryTitle = (rss[Constants.menusRootJson][i]["Menunamefr"]).ToString();
              category.IconSource = "arrowright.png";
            } else if (lang == 3){
              category.CategoryId = (i + 1);
              category.CategoryTitle = (rss[Constants.menusRootJson][i]["Menunamear"]).ToString();
              category.IconSource = "arrowright.png";
            }

            // Each top-level entry must carry the submenu array. A missing one makes jsonarray2
            // null and Count throws, aborting the rest of the menu.
            JArray jsonarray2 = (JArray)rss[Constants.menusRootJson][i][(Constants.submenusRootJson)];
            for (int k = 0; k < jsonarray2.Count; k++){
              Menuitem menuItem = new Menuitem();

              if (lang == 1){
                // An empty Menuid leaves ItemId at its default instead of failing int.Parse. A
                // non-empty, non-numeric value still throws.
                string theid = (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k]["Menuid"]).ToString();
                if (theid != "")
                {
                    menuItem.ItemId = int.Parse(theid);
                }
                menuItem.ItemTitle = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menuname"]).ToString();
                // PageId comes from Pageid for English, Pageidfr for French and Pageidar for
                // Arabic. An absent key sets 0, while a present but empty string leaves PageId
                // untouched.
                if (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k].SelectToken("Pageid") != null)
                {
                    string thepageid = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Pageid"]).ToString();
                    if(thepageid!="") {
                        menuItem.PageId = int.Parse(thepageid);
                    }
                }
                else{
                  menuItem.PageId = 0;
                }
                if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Param") != null)
                {
                  // The whole Param string is stored in Allparam. It is also passed to the Utils
                  // helpers, which derive param, cycle and SubCategoryId for the current language.
                  string Allparam = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Param"]).ToString();
                  menuItem.Allparam = Allparam;
                  menuItem.param = Utils.Getparam(Allparam, lang);
                  menuItem.cycle = Utils.GetCycles(Allparam, lang);
                  menuItem.SubCategoryId = Utils.GetSubCategoryId(Allparam, lang);
                }
                // Classname starts empty, so the ShowPdf check below is false when the key is
                // absent.
                string Classname = "";
                if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Classname") != null)
                {
                  Classname = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Classname"]).ToString();
                    // TargetType is set only when Classname is present; otherwise it keeps its
                    // default.
                    menuItem.TargetType = Utils.GetTheType(Classname);
                }
                // For ShowPdf items the Menulink value replaces param. This check runs after the
                // Param block, so the link overrides whatever Getparam produced. With no Menulink,
                // param keeps that earlier value.
                if (Classname == "ShowPdf")
                {
                    if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Menulink") != null)
                    {
                        string linkItem = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menulink"]).ToString();
                        menuItem.param = linkItem;
                    }
                }

                // All items of this top-level entry share the same Category instance.
                menuItem.Category = category;
                // Type is required and parsed strictly. A missing or non-numeric Type throws, and
                // the catch sets status false while the categories and items added so far stay in
                // menu.
                menuItem.PageType = int.Parse((rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Type"]).ToString());
              } else if (lang == 2){
                  
                // French branch: same steps as the English one, with the title read from
                // Menunamefr and the page id from Pageidfr.
                string theid = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menuid"]).ToString();
                if (theid != "")
                {
                  menuItem.ItemId = int.Parse(theid);
                }
                menuItem.ItemTitle = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menunamefr"]).ToString();
                if (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k].SelectToken("Pageidfr") != null)
                {
                    string thepageid = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Pageidfr"]).ToString();
                    if (thepageid != "")
                    {
                        menuItem.PageId = int.Parse(thepageid);
                    }
                }
                else{
                  menuItem.PageId = 0;
                }
                if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Param") != null)
                {
                  string Allparam = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Param"]).ToString();
                  menuItem.Allparam = Allparam;
                  menuItem.param = Utils.Getparam(Allparam, lang);
                  menuItem.cycle = Utils.GetCycles(Allparam, lang);
                  menuItem.SubCategoryId = Utils.GetSubCategoryId(Allparam, lang);
                }
                  string Classname = "";
                  if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Classname") != null)
                  {
                      Classname = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Classname"]).ToString();
                      menuItem.TargetType = Utils.GetTheType(Classname);
                  }
                  if (Classname == "ShowPdf")
                  {
                      if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Menulink") != null)
                      {
                          string linkItem = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menulink"]).ToString();
                          menuItem.param = linkItem;
                      }
                  }

                  menuItem.Category = category;
                menuItem.PageType = int.Parse((rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Type"]).ToString());
              } else if (lang == 3){
                  
                // Arabic branch: same steps, with the title read from Menunamear and the page id
                // from Pageidar.
                string theid = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menuid"]).ToString();
                if (theid != "")
                {
                  menuItem.ItemId = int.Parse(theid);
                }
                menuItem.ItemTitle = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menunamear"]).ToString();
                if (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k].SelectToken("Pageidar") != null)
                {
                    string thepageid = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Pageidar"]).ToString();
                    if (thepageid != "")
                    {
                        menuItem.PageId = int.Parse(thepageid);
                    }
                }
                else{ menuItem.PageId = 0; }
                if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Param") != null)
                {
                  string Allparam = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Param"]).ToString();
                  menuItem.Allparam = Allparam;
                  menuItem.param = Utils.Getparam(Allparam, lang);
                  menuItem.cycle = Utils.GetCycles(Allparam, lang);
                  menuItem.SubCategoryId = Utils.GetSubCategoryId(Allparam, lang);
                }
                    string Classname = "";
                    if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Classname") != null)
                    {
                        Classname = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Classname"]).ToString();
                        menuItem.TargetType = Utils.GetTheType(Classname);
                    }
                if (Classname == "ShowPdf")
                {
                    if (rss[Constants.menusRootJson][i][(Constants.submenusRootJson)][k].SelectToken("Menulink") != null)
                    {
                        string linkItem = (rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Menulink"]).ToString();
                        menuItem.param = linkItem;
                    }
                }
                menuItem.Category = category;
                menuItem.PageType = int.Parse((rss[Constants.menusRootJson][i][Constants.submenusRootJson][k]["Type"]).ToString());
              }

              // Each item is added as soon as it is mapped, so a failure later in the same
              // category leaves its earlier items in DataItems.
              menu.DataItems.Add(menuItem);
            }

            // status and error are set inside the loop, once per category. An empty top-level
            // array therefore leaves them at their initial values.
            menu.status = true;
            menu.error = "ok";
            // The category is added after all its items, so every item already refers to it by the
            // time it appears in CategoryItems.
            menu.CategoryItems.Add(category);
          }
        } else{
          // A missing root reports failure without touching the collections.
          menu.error = "no menu data found:";
          menu.status = false;
        }
      } catch (Exception ex){
        menu.error = ex.Message;
        menu.status = false;
      }
      return menu;
    }

    /// <summary>
    /// Reads the agenda service to build class sections and, for each section, its calendar
    /// descriptors. Every section also gets its own copy of the holiday calendar. So allcalendars
    /// lists each section's agenda calendars followed by one holiday entry, and allSections lists
    /// the sections in response order. On failure, message carries the reason and Status is false.
    /// </summary>
    public async static Task<ClassSectionsService> GetSections(int lang)
    {
      // Both lists on this service object are only ever appended to, so whatever was added before
      // a failure is kept.
      ClassSectionsService service = new ClassSectionsService();

      string url = Constants.agendaURL;

      try{
        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;
              //holidays
              googleCalendar homeholiday = new googleCalendar();
              // The holiday calendar is optional. Without it, homeholiday stays as built by the
              // parameterless constructor, and its ID, Summary and Type are still copied to every
              // section below. A null response throws on this indexer and is reported by the
              // catch.
              if (rss[Constants.holidayRootJson] != null)
              {
                  // When the holiday block is present, Googleid, Title and Type are all required;
                  // ToString on a missing key throws.
                  string ID = rss[Constants.holidayRootJson]["Googleid"].ToString();
                  string summary = rss[Constants.holidayRootJson]["Title"].ToString();
                  // The parsed integer is cast straight to CalendarType. C# enum casts do not
                  // check the value, so a number with no named member passes through unchanged.
                  CalendarType type = (CalendarType)int.Parse(rss[Constants.holidayRootJson]["Type"].ToString());
                  // The cycle and section passed here are fixed values; the per-section copies
                  // below replace them with each section's own.
                  homeholiday = new googleCalendar(summary, type, ID, Cycles.CycleMaternelle, Section.A);
              }


              // Without the cycles root the result is a failure that reuses the 'no menu data
              // found:' text. The holiday lookup above has already run by then.
              if (rss[Constants.cyclesRootJson] != null){
          JArray jsonarray = (JArray)rss[Constants.cyclesRootJson];

          for (int i = 0; i < jsonarray.Count; i++){
                        // Cycleid must be numeric. It is parsed to int and then turned back into a
                        // string for ClassSections.getCycle.
                        int cycid = int.Parse(rss[Constants.cyclesRootJson][i]["Cycleid"].ToString());
              // Every cycle must carry a class sections array; a missing one makes Count throw.
              JArray classsectionsArray = (JArray)rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)];

              for (int k = 0; k < classsectionsArray.Count; k++)
              {
                string secid = (rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k]["Sectionid"]).ToString();
                string secname = (rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k]["Sectionname"]).ToString();
                string seccode = (rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k]["Sectioncode"]).ToString();

                                // Sectionid is parsed strictly. The cycle comes from the enclosing
                                // cycle entry, and the section value comes from Sectioncode via
                                // getSection.
                                ClassSections sect = new ClassSections(int.Parse(secid), secname, ClassSections.getCycle(cycid.ToString()), ClassSections.getSection(seccode));

                    // Each section must carry an agenda array, which may be empty; a missing one
                    // throws on Count.
                    JArray agendaArray = (JArray)rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k][(Constants.agendaRootJson)];
                                googleCalendar g;

                                for (int z = 0; z < agendaArray.Count; z++)
                  {
                      string itemID = (rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k][(Constants.agendaRootJson)][z]["Googleid"]).ToString();
                      string itemsummary = (rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k][(Constants.agendaRootJson)][z]["Title"]).ToString();
                      string itemtype = (rss[Constants.cyclesRootJson][i][(Constants.classsectionsRootJson)][k][(Constants.agendaRootJson)][z]["Type"]).ToString();
                      // Each agenda calendar takes the section's cycle and section. Type is cast
                      // without a range check, as for the holiday.
                      g = new googleCalendar(itemsummary, (CalendarType)int.Parse(itemtype), itemID, sect.cycle, sect.section);
                      // ClassSectionId ties the calendar to its section, so callers can filter
                      // allcalendars by section id.
                      g.ClassSectionId = sect.SectionId;
                      service.allcalendars.Add(g);
                  }
                                // Copy of the holiday calendar stamped with this section's id,
                                // cycle and section. Example: five sections with two agenda
                                // entries each give 5 × (2 + 1) = 15 calendars and 5 sections.
                                googleCalendar newg = new googleCalendar();
                                newg.ClassSectionId = sect.SectionId;
                                newg.ID = homeholiday.ID;
                                newg.Summary = homeholiday.Summary;
                                newg.Type = homeholiday.Type;
                                newg.Cycle = sect.cycle;
                                newg.Section = sect.section;
                                service.allcalendars.Add(newg);
                                service.allSections.Add(sect);

                            }

              // Status true and ok are set after each cycle, so an empty cycles array leaves
              // Status unset. A later exception still sets it to false in the catch, while the
              // partly filled lists remain.
              service.Status = true;
              service.message = "ok";
            }
        } else{
          // Failure is reported only through message and Status; the lists stay empty.
          service.message = "no menu data found:";
          service.Status = false;
        }
      } catch (Exception ex){
        service.message = ex.Message;
        service.Status = false;
      }
      return service;
    }

    /// <summary>
    /// Requests an activation code SMS for the given phone through getcodeURL
    /// </summary>
    /// <returns>MembersService</returns>
    public static async Task<MembersService> sendActivationCodeSMS(string deviceid, string playerid, string platform,string deviceNameVersion,  string phone, int lang)
    {
      MembersService service = new MembersService();

      string url = Constants.getcodeURL;

      // Phone leads the query and lang goes last as an integer. The string arguments are inserted
      // unescaped, as in the other member calls.
      url = url + "?Phone=" + phone + "&Deviceid=" + deviceid + "&Playerid=" + playerid + "&Platform=" + platform + "&DevicenameVersion=" + deviceNameVersion + "&lang=" + lang;

      try{

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        if (rss != null){

          if (rss["status"] != null){
            // Same success rule as register: only a status of 1 is true.
            service.Status = rss["status"].ToString() == "1";
          }
          if (rss["msg"] != null){
            service.message = rss["msg"].ToString();
          }
        }
        else{
          service.Status = false;
          service.message = "Connection error, please try again.";
        }
      }
      catch (Exception ex){
        service.Status = false;
        service.message = "something went wrong:" + ex.Message;
      }
      return service;
    }

    /// <summary>
    /// Builds the home page from one response that contains events, news, activities, class photos
    /// and clubs. It also reads localized section titles, optional app update information and
    /// language flags. The events list gates the whole result: without it, nothing else is read and
    /// the result is a failure. The other lists are optional; when the helper rejects one, its
    /// property gets the one-slot array allocated at the top, whose only element is null.
    /// </summary>
    public static async Task<HomepageService> GetHomepage(string Langs)
    {

      // Each list property is set one by one further down, so a failure partway leaves the earlier
      // ones assigned.
      HomepageService service = new HomepageService();
      // These one-slot arrays are the fallback values for each list; events also holds the failure
      // entries.
      Events[] events = new Events[1];
      News[] news = new News[1];
      Clubs[] clubs = new Clubs[1];
      Classphotos[] classphotos = new Classphotos[1];
      Activities[] activities = new Activities[1];

      string url = Constants.homepageURL;
      // Langs is sent as L and later compared with "1" and "2" to pick title fields, so it is
      // passed as a numeric string.
      url = url + "&L=" + Langs;
      try
      {

        var task = DataService.GetDataFromService(url).WithTimeout(TimeSpan.FromSeconds(TimeOUTDelay)).ConfigureAwait(false);

        JContainer rss = await task;

        // Events gate everything: the news, activities, class photos and clubs blocks all sit
        // inside this branch.
        if (!Utils.MyIsNullOrEmpty(rss[Constants.EventsRootJson]))
        {
          var count = ((JArray)rss[Constants.EventsRootJson]).Count;
          events = new Events[count];

          for (int i = 0; i < count; i++)
          {
            Events _events = new Events();
            // Event mapping matches GetEvents field for field, including the required images and
            // videos arrays.
            _events.EventId = (rss[Constants.EventsRootJson][i]["Eventid"]).ToString();
            _events.Title = (rss[Constants.EventsRootJson][i]["Title"]).ToString();
            _events.Description = (rss[Constants.EventsRootJson][i]["Description"]).ToString();
            _events.Longdescription = (rss[Constants.EventsRootJson][i]["Longdescription"]).ToString();
            _events.Eventdate = (rss[Constants.EventsRootJson][i]["Eventdate"]).ToString();
            int category = 0;
            int.TryParse((rss[Constants.EventsRootJson][i]["Categoryid"]).ToString(), out category);
            _events.Categoryid = category;
            int Language = 0;
            int.TryParse((rss[Constants.EventsRootJson][i]["Language"]).ToString(), out Language);
            _events.Language = Language;
            _events.Path = (rss[Constants.EventsRootJson][i]["Path"]).ToString();
            // A missing images or videos array throws here and ends the whole home page in the
            // catch.
            int j = ((JArray)rss[Constants.EventsRootJson][i]["images"]).Count;
            var galleryImages = new List<Images>();
            for (int k = 0; k < j; k++)
            {

              var i1 = new Images();
              i1.N = (rss[Constants.EventsRootJson][i]["images"][k]["N"]).ToString();
              i1.H = (rss[Constants.EventsRootJson][i]["images"][k]["H"]).ToString();
              i1.F = (rss[Constants.EventsRootJson][i]["images"][k]["F"]).ToString();
              galleryImages.Add(i1);
            }
            if (galleryImages != null)
              _events.images = galleryImages;

            j = ((JArray)rss[Constants.EventsRootJson][i]["videos"]).Count;
            var galleryvideos = new List<Videos>();
            for (int k = 0; k < j; k++)
            {

              var v1 = new Videos();
              v1.D = (rss[Constants.EventsRootJson][i]["videos"][k]["D"]).ToString();
              v1.H = (rss[Constants.EventsRootJson][i]["videos"][k]["H"]).ToString();
              v1.URL = (rss[Constants.EventsRootJson][i]["videos"][k]["URL"]).ToString();
              galleryvideos.Add(v1);
            }
            if (galleryvideos != null)
              _events.videos = galleryvideos;

            if (rss[Constants.EventsRootJson][i].SelectToken("Category") != null)
            {
              _events.Category = (rss[Constants.EventsRootJson][i]["Category"]).ToString();
            }
            else { _events.Category = ""; }
            if (rss[Constants.EventsRootJson][i].SelectToken("Categoryfr") != null)
            {
              _events.Categoryfr = (rss[Constants.EventsRootJson][i]["Categoryfr"]).ToString();
            }
            else { _events.Categoryfr = ""; }
            if (rss[Constants.EventsRootJson][i].SelectToken("Categoryar") != null)
            {
              _events.Categoryar = (rss[Constants.EventsRootJson][i]["Categoryar"]).ToString();
            }
            else { _events.Categoryar = ""; }
            _events.Status = true;
            _events.Error = "";
            events[i] = _events;
          }

          // Events are assigned before the optional lists are read, so a failure there still
          // leaves listevents replaced by the catch.
          service.listevents = events;

          // News is optional here; when it is absent, listnews still gets the one-slot array from
          // the top.
          if (!Utils.MyIsNullOrEmpty(rss[Constants.NewsRootJson]))
          {
            var newsCount = ((JArray)rss[Constants.NewsRootJson]).Count;
            news = new News[newsCount];

            for (int i = 0; i < newsCount; i++)
            {
              News _news = new News();
              // Same fields and conversion rules as GetNews.
              _news.NewsId = (rss[Constants.NewsRootJson][i]["Newsid"]).ToString();
              _news.Title = (rss[Constants.NewsRootJson][i]["Title"]).ToString();
              _news.Description = (rss[Constants.NewsRootJson][i]["Description"]).ToString();
              _news.Longdescription = (rss[Constants.NewsRootJson][i]["Longdescription"]).ToString();
              _news.Newsdate = (rss[Constants.NewsRootJson][i]["Newsdate"]).ToString();
              int category = 0;
              int.TryParse((rss[Constants.NewsRootJson][i]["Categoryid"]).ToString(), out category);
              _news.Categoryid = category;
              int Language = 0;
              int.TryParse((rss[Constants.NewsRootJson][i]["Language"]).ToString(), out Language);
              _news.Language = Language;
              _news.Path = (rss[Constants.NewsRootJson][i]["Path"]).ToString();

              int j = ((JArray)rss[Constants.NewsRootJson][i]["images"]).Count;
              var galleryImages = new List<Images>();
              for (int k = 0; k < j; k++)
              {

                var i1 = new Images();
                i1.N = (rss[Constants.NewsRootJson][i]["images"][k]["N"]).ToString();
                i1.H = (rss[Constants.NewsRootJson][i]["images"][k]["H"]).ToString();
                i1.F = (rss[Constants.NewsRootJson][i]["images"][k]["F"]).ToString();
                galleryImages.Add(i1);
              }
              if (galleryImages != null)
                _news.images = galleryImages;

              j = ((JArray)rss[Constants.NewsRootJson][i]["videos"]).Count;
              var galleryvideos = new List<Videos>();
              for (int k = 0; k < j; k++)
              {

                var v1 = new Videos();
                v1.D = (rss[Constants.NewsRootJson][i]["videos"][k]["D"]).ToString();
                v1.H = (rss[Constants.NewsRootJson][i]["videos"][k]["H"]).ToString();
                v1.URL = (rss[Constants.NewsRootJson][i]["videos"][k]["URL"]).ToString();
                galleryvideos.Add(v1);
              }
              if (galleryvideos != null)
                _news.videos = galleryvideos;

              if (rss[Constants.NewsRootJson][i].SelectToken("Category") != null)
              {
                _news.Category = (rss[Constants.NewsRootJson][i]["Category"]).ToString();
              }
              else
              {
                _news.Category = "";
              }
              if (rss[Constants.NewsRootJson][i].SelectToken("Categoryfr") != null)
              {
                _news.Categoryfr = (rss[Constants.NewsRootJson][i]["Categoryfr"]).ToString();
              }
              else
              {
                _news.Categoryfr = "";
              }
              if (rss[Constants.NewsRootJson][i].SelectToken("Categoryar") != null)
              {
                _news.Categoryar = (rss[Constants.NewsRootJson][i]["Categoryar"]).ToString();
              }
              else
              {
                _news.Categoryar = "";
              }
              _news.Status = true;
              _news.Error = "";
              news[i] = _news;
            }
          }

          // Assigned whether or not the news block ran.
          service.listnews = news;

          // Activities are optional in the same way as news, with the same field rules as
          // GetActivities.
          if (!Utils.MyIsNullOrEmpty(rss[Constants.ActivitiesRootJson]))
          {
            var activitiesCount = ((JArray)rss[Constants.ActivitiesRootJson]).Count;
            activities = new Activities[activitiesCount];

            for (int i = 0; i < activitiesCount; i++)
            {
              Activities _activities = new Activities();
              _activities.ActivityId = (rss[Constants.ActivitiesRootJson][i]["Activityid"]).ToString();
              _activities.Title = (rss[Constants.ActivitiesRootJson][i]["Title"]).ToString();
              _activities.Description = (rss[Constants.ActivitiesRootJson][i]["Description"]).ToString();
              _activities.Longdescription = (rss[Constants.ActivitiesRootJson][i]["Longdescription"]).ToString();
              _activities.Activitydate = (rss[Constants.ActivitiesRootJson][i]["Activitydate"]).ToString();
              int category = 0;
              int.TryParse((rss[Constants.ActivitiesRootJson][i]["Categoryid"]).ToString(), out category);
              _activities.Categoryid = category;
              int Language = 0;
              int.TryParse((rss[Constants.ActivitiesRootJson][i]["Language"]).ToString(), out Language);
              _activities.Language = Language;
              _activities.Path = (rss[Constants.ActivitiesRootJson][i]["Path"]).ToString();
              int j = ((JArray)rss[Constants.ActivitiesRootJson][i]["images"]).Count;
              var galleryImages = new List<Images>();
              for (int k = 0; k < j; k++)
              {

                var i1 = new Images();
                i1.N = (rss[Constants.ActivitiesRootJson][i]["images"][k]["N"]).ToString();
                i1.H = (rss[Constants.ActivitiesRootJson][i]["images"][k]["H"]).ToString();
                i1.F = (rss[Constants.ActivitiesRootJson][i]["images"][k]["F"]).ToString();
                galleryImages.Add(i1);
              }
              if (galleryImages != null)
                _activities.images = galleryImages;

              j = ((JArray)rss[Constants.ActivitiesRootJson][i]["videos"]).Count;
              var galleryvideos = new List<Videos>();
              for (int k = 0; k < j; k++)
              {

                var v1 = new Videos();
                v1.D = (rss[Constants.ActivitiesRootJson][i]["videos"][k]["D"]).ToString();
                v1.H = (rss[Constants.ActivitiesRootJson][i]["videos"][k]["H"]).ToString();
                v1.URL = (rss[Constants.ActivitiesRootJson][i]["videos"][k]["URL"]).ToString();
                galleryvideos.Add(v1);
              }
              if (galleryvideos != null)
                _activities.videos = galleryvideos;

              if (rss[Constants.ActivitiesRootJson][i].SelectToken("Category") != null)
              {
                _activities.Category = (rss[Constants.ActivitiesRootJson][i]["Category"]).ToString();
              }
              else { _activities.Category = ""; }
              if (rss[Constants.ActivitiesRootJson][i].SelectToken("Categoryfr") != null)
              {
                _activities.Categoryfr = (rss[Constants.ActivitiesRootJson][i]["Categoryfr"]).ToString();
              }
              else { _activities.Categoryfr = ""; }
              if (rss[Constants.ActivitiesRootJson][i].SelectToken("Categoryar") != null)
              {
                _activities.Categoryar = (rss[Constants.ActivitiesRootJson][i]["Categoryar"]).ToString();
              }
              else { _activities.Categoryar = ""; }
              _activities.Status = true;
              _activities.Error = "";
              activities[i] = _activities;
            }
          }

          service.listactivities = activities;

          // Class photos are optional and mapped as in GetClassPhotos.
          if (!Utils.MyIsNullOrEmpty(rss[Constants.ClassphotosRootJson]))
          {
            var classphotosCount = ((JArray)rss[Constants.ClassphotosRootJson]).Count;
            classphotos = new Classphotos[classphotosCount];

            for (int i = 0; i < classphotosCount; i++)
            {
              Classphotos _Classphotos = new Classphotos();
              _Classphotos.ClassphotoId = (rss[Constants.ClassphotosRootJson][i]["Classphotosid"]).ToString();
              _Classphotos.Title = (rss[Constants.ClassphotosRootJson][i]["Title"]).ToString();
              _Classphotos.Description = (rss[Constants.ClassphotosRootJson][i]["Description"]).ToString();
              _Classphotos.Longdescription = (rss[Constants.ClassphotosRootJson][i]["Longdescription"]).ToString();
              _Classphotos.Classphotodate = (rss[Constants.ClassphotosRootJson][i]["Classphotodate"]).ToString();
              int category = 0;
              int.TryParse((rss[Constants.ClassphotosRootJson][i]["Categoryid"]).ToString(), out category);
              _Classphotos.Categoryid = category;
              int Language = 0;
              int.TryParse((rss[Constants.ClassphotosRootJson][i]["Language"]).ToString(), out Language);
              _Classphotos.Language = Language;
              _Classphotos.Path = (rss[Constants.ClassphotosRootJson][i]["Path"]).ToString();
              int j = ((JArray)rss[Constants.ClassphotosRootJson][i]["images"]).Count;
              var galleryImages = new List<Images>();
              for (int k = 0; k < j; k++)
              {

                var i1 = new Images();
                i1.N = (rss[Constants.ClassphotosRootJson][i]["images"][k]["N"]).ToString();
                i1.H = (rss[Constants.ClassphotosRootJson][i]["images"][k]["H"]).ToString();
                i1.F = (rss[Constants.ClassphotosRootJson][i]["images"][k]["F"]).ToString();
                galleryImages.Add(i1);
              }
              if (galleryImages != null)
                _Classphotos.images = galleryImages;

              j = ((JArray)rss[Constants.ClassphotosRootJson][i]["videos"]).Count;
              var galleryvideos = new List<Videos>();
              for (int k = 0; k < j; k++)
              {

                var v1 = new Videos();
                v1.D = (rss[Constants.ClassphotosRootJson][i]["videos"][k]["D"]).ToString();
                v1.H = (rss[Constants.ClassphotosRootJson][i]["videos"][k]["H"]).ToString();
                v1.URL = (rss[Constants.ClassphotosRootJson][i]["videos"][k]["URL"]).ToString();
                galleryvideos.Add(v1);
              }
              if (galleryvideos != null)
                _Classphotos.videos = galleryvideos;

              if (rss[Constants.ClassphotosRootJson][i].SelectToken("Category") != null)
              {
                _Classphotos.Category = (rss[Constants.ClassphotosRootJson][i]["Category"]).ToString();
              }
              else { _Classphotos.Category = ""; }
              if (rss[Constants.ClassphotosRootJson][i].SelectToken("Categoryfr") != null)
              {
                _Classphotos.Categoryfr = (rss[Constants.ClassphotosRootJson][i]["Categoryfr"]).ToString();
              }
              else { _Classphotos.Categoryfr = ""; }
              if (rss[Constants.ClassphotosRootJson][i].SelectToken("Categoryar") != null)
              {
                _Classphotos.Categoryar = (rss[Constants.ClassphotosRootJson][i]["Categoryar"]).ToString();
              }
              else { _Classphotos.Categoryar = ""; }
              _Classphotos.Status = true;
              _Classphotos.Error = "";
              classphotos[i] = _Classphotos;
            }
          }

          service.listclassphotos = classphotos;

          // Clubs are optional and mapped as in GetClubs.
          if (!Utils.MyIsNullOrEmpty(rss[Constants.ClubsRootJson]))
          {
            var clubsCount = ((JArray)rss[Constants.ClubsRootJson]).Count;
            clubs = new Clubs[clubsCount];

            for (int i = 0; i < clubsCount; i++)
            {
              Clubs _clubs = new Clubs();
              // Same required keys as the clubs loader, including Clubsdate for the date.
              _clubs.ClubId = (rss[Constants.ClubsRootJson][i]["Clubid"]).ToString();
              _clubs.Title = (rss[Constants.ClubsRootJson][i]["Title"]).ToString();
              _clubs.Description = (rss[Constants.ClubsRootJson][i]["Description"]).ToString();
              _clubs.Longdescription = (rss[Constants.ClubsRootJson][i]["Longdescription"]).ToString();
              _clubs.Clubdate = (rss[Constants.ClubsRootJson][i]["Clubsdate"]).ToString();
              int category = 0;
              int.TryParse((rss[Constants.ClubsRootJson][i]["Categoryid"]).ToString(), out category);
              _clubs.Categoryid = category;
              int Language = 0;
              int.TryParse((rss[Constants.ClubsRootJson][i]["Language"]).ToString(), out Language);
              _clubs.Language = Language;
              _clubs.Path = (rss[Constants.ClubsRootJson][i]["Path"]).ToString();
              int j = ((JArray)rss[Constants.ClubsRootJson][i]["images"]).Count;
              var galleryImages = new List<Images>();
              for (int k = 0; k < j; k++)
              {

                var i1 = new Images();
                i1.N = (rss[Constants.ClubsRootJson][i]["images"][k]["N"]).ToString();
                i1.H = (rss[Constants.ClubsRootJson][i]["images"][k]["H"]).ToString();
                i1.F = (rss[Constants.ClubsRootJson][i]["images"][k]["F"]).ToString();
                galleryImages.Add(i1);
              }
              if (galleryImages != null)
                _clubs.images = galleryImages;

              j = ((JArray)rss[Constants.ClubsRootJson][i]["videos"]).Count;
              var galleryvideos = new List<Videos>();
              for (int k = 0; k < j; k++)
              {

                var v1 = new Videos();
                v1.D = (rss[Constants.ClubsRootJson][i]["videos"][k]["D"]).ToString();
                v1.H = (rss[Constants.ClubsRootJson][i]["videos"][k]["H"]).ToString();
                v1.URL = (rss[Constants.ClubsRootJson][i]["videos"][k]["URL"]).ToString();
                galleryvideos.Add(v1);
              }
              if (galleryvideos != null)
                _clubs.videos = galleryvideos;

              if (rss[Constants.ClubsRootJson][i].SelectToken("Category") != null)
              {
                _clubs.Category = (rss[Constants.ClubsRootJson][i]["Category"]).ToString();
              }
              else { _clubs.Category = ""; }
              if (rss[Constants.ClubsRootJson][i].SelectToken("Categoryfr") != null)
              {
                _clubs.Categoryfr = (rss[Constants.ClubsRootJson][i]["Categoryfr"]).ToString();
              }
              else { _clubs.Categoryfr = ""; }
              if (rss[Constants.ClubsRootJson][i].SelectToken("Categoryar") != null)
              {
                _clubs.Categoryar = (rss[Constants.ClubsRootJson][i]["Categoryar"]).ToString();
              }
              else { _clubs.Categoryar = ""; }
              _clubs.Status = true;
              _clubs.Error = "";
              clubs[i] = _clubs;
            }
          }

          service.listclubs = clubs;

          // Titles are read only for languages 1 and 2. For any other Langs, such as 3, the five
          // titles keep their defaults. For 1 and 2 each title object is required, and a missing
          // one throws into the catch.
          if (Langs == "1")
          {
            service.EventsTitle = (rss["EventsTitle"]["En"]).ToString();
            service.NewsTitle = (rss["NewsTitle"]["En"]).ToString();
            service.ActivitiesTitle = (rss["ActivitiesTitle"]["En"]).ToString();
            service.ClubsTitle = (rss["ClubsTitle"]["En"]).ToString();
            service.ClassphotosTitle = (rss["ClassphotosTitle"]["En"]).ToString();
          }
          // French titles come from the Fr member of each title object.
          if (Langs == "2")
          {
            service.EventsTitle = (rss["EventsTitle"]["Fr"]).ToString();
            service.NewsTitle = (rss["NewsTitle"]["Fr"]).ToString();
            service.ActivitiesTitle = (rss["ActivitiesTitle"]["Fr"]).ToString();
            service.ClubsTitle = (rss["ClubsTitle"]["Fr"]).ToString();
            service.ClassphotosTitle = (rss["ClassphotosTitle"]["Fr"]).ToString();
          }

          // Update info is read only when the key exists. When it is present, all four fields must
          // be there, since ToString on a missing one throws.
          if (rss.SelectToken("Update") != null)
          {
            service.versionIOS = (rss["Update"]["versionIOS"]).ToString();
            service.versionDroid = (rss["Update"]["versionDroid"]).ToString();
            service.linkIOS = (rss["Update"]["linkIOS"]).ToString();
            service.linkDroid = (rss["Update"]["linkDroid"]).ToString();
          }

          // Language flags are parsed strictly as ints when the block exists; a non-numeric flag
          // fails the whole home page.
          if (rss.SelectToken("Languages") != null)
          {
            service.en = int.Parse(rss["Languages"]["en"].ToString());
            service.fr = int.Parse(rss["Languages"]["fr"].ToString());
            service.ar = int.Parse(rss["Languages"]["ar"].ToString());
          }
                  // Status true is set only after every block above has been mapped without
                  // throwing.
                  service.Status = true;
          service.Error = "";
        }
        else
        {
          // No events means failure for the whole home page, even if the response holds other
          // lists. Only listevents is set, and it holds the failure entry.
          Events _events = new Events();
          _events.Error = "no events found:";
          _events.Status = false;
          events[0] = _events;
          service.listevents = events;
          service.Status = false;
          service.Error = _events.Error;
        }
      }
      catch (Exception ex)
      {
        // The catch rebuilds only listevents; lists assigned before the failure remain on the
        // service object.
        Events _events = new Events();
        _events.Error = ex.Message;
        _events.Status = false;
        events[0] = _events;
        service.listevents = events;
        service.Status = false;
        service.Error = _events.Error;
      }

      return service;
    }

  }



}
