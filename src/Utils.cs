/*
 * Turns semicolon-separated text into Images and Videos lists and back, rewrites YouTube links to
 * embed addresses, reads values from a "key=value;key=value" parameter string, and picks section
 * titles. Each parameter reader splits on ';', tests every entry for its key as a substring, and
 * keeps the text between the first and second '=' of the last non-empty match. When anything
 * throws, it returns a fixed fallback. Each ...ToString method writes the format its stringTo...
 * partner reads, so a list round-trips as long as no field holds ',' or ';'.
 */
using Newtonsoft.Json.Linq;
using Plugin.DeviceInfo;
using Syncfusion.SfSchedule.XForms;
using System;
using System.Linq;
namespace torderex.edu.lb
{
	public class Utils
	{
		public Utils()
		{ }

		/// <summary>
		/// A youtu.be link or a youtube.com link with a "v=" video id, in any scheme or host form,
		/// becomes the embed address of that id; any other url, an embed one included, is kept.
		/// </summary>
		public static string convertVideoYoutubeLink(string oldurl)
		{
			string newurl = oldurl;
			if (oldurl.Contains("youtu.be/"))
			{
				newurl = oldurl.Substring(oldurl.IndexOf("youtu.be/") + "youtu.be/".Length).Split('?')[0];
				newurl = "https://www.youtube.com/embed/" + newurl;
			}

			var videoId = System.Text.RegularExpressions.Regex.Match(oldurl, "[?&]v=([^&#]+)");
			if (oldurl.Contains("youtube.com") && videoId.Success)
			{
				newurl = "https://www.youtube.com/embed/" + videoId.Groups[1].Value;
			}

			return newurl;
		}

		public static System.Collections.Generic.List<Images> stringToImages(string str)
		{
			System.Collections.Generic.List<Images> list = new System.Collections.Generic.List<Images>();
			string[] entries = str.Split(';');
			if (entries.Length != 0)
			{
				for (int i = 0; i < entries.Length; i++)
				{
					// Only entries with exactly three comma fields become items, and others are
					// dropped without error. So "n,h,f;;x,y;" gives one item, and the empty entry
					// after the trailing ';' that ImagesToString writes is skipped. A null str
					// throws.
					if (entries[i] != "" && entries[i].Split(',').Length == 3)
					{
						string[] fields = entries[i].Split(',');
						Images images = new Images();
						images.N = fields[0];
						images.H = fields[1];
						images.F = fields[2];
						list.Add(images);
					}
				}
			}
			else
			{
				list = null;
			}
			return list;
		}

		public static string ImagesToString(System.Collections.Generic.List<Images> l)
		{
			string text = "";
			if (l.Count > 0)
			{
				for (int i = 0; i < l.Count; i++)
				{
					if (l[i] != null)
					{
						// Each non-null item adds "N,H,F;", so two items give
						// "n1,h1,f1;n2,h2,f2;". A field containing ',' would make that entry fail
						// the three-field check in stringToImages.
						text = text + l[i].N + "," + l[i].H + "," + l[i].F + ";";
					}
				}
			}
			return text;
		}

		public static System.Collections.Generic.List<Videos> stringToVideos(string str)
		{
			System.Collections.Generic.List<Videos> list = new System.Collections.Generic.List<Videos>();
			string[] entries = str.Split(';');
			if (entries.Length != 0)
			{
				for (int i = 0; i < entries.Length; i++)
				{
					// Uses the same three-field rule as stringToImages, mapped to D, H and URL in
					// that order. A URL with a comma in it splits into four fields and its entry
					// is dropped.
					if (entries[i] != "" && entries[i].Split(',').Length == 3)
					{
						string[] fields = entries[i].Split(',');
						Videos videos = new Videos();
						videos.D = fields[0];
						videos.H = fields[1];
						videos.URL = fields[2];
						list.Add(videos);
					}
				}
			}
			else
			{
				list = null;
			}
			return list;
		}

		/// <summary>
		/// Writes "D,H,URL;" for each non-null item, the layout stringToVideos reads back. An empty
		/// list gives "" and a null list throws.
		/// </summary>
		public static string VideosToString(System.Collections.Generic.List<Videos> l)
		{
			string text = "";
			if (l.Count > 0)
			{
				for (int i = 0; i < l.Count; i++)
				{
					if (l[i] != null)
					{
						text = text + l[i].D + "," + l[i].H + "," + l[i].URL + ";";
					}
				}
			}
			return text;
		}

		public static bool MyIsNullOrEmpty(JToken token)
		{
			// Counts as empty: a C# null, a JSON null, an array or object with no children, and an
			// empty string. A whitespace string, 0 and false are not empty.
			return token == null || (token.Type == JTokenType.Array && !token.HasValues) || (token.Type == JTokenType.Object && !token.HasValues) || (token.Type == JTokenType.String && string.IsNullOrEmpty(token.ToString())) || token.Type == JTokenType.Null;
		}

		public static Cycles GetCycles(string param, int lang)
		{
			Cycles result = Cycles.CycleMaternelle;
			try
			{
				string[] entries = param.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					// The key is matched as a substring anywhere in the entry, so an entry such as
					// "SubCycle=1" also matches.
					if (entries[i].Contains("Cycle"))
					{
						string[] keyValue = entries[i].Split('=');
						if (keyValue.Length > 1)
						{
							string entryValue = keyValue[1];
							if (entryValue != "")
							{
								// For "Cycle=2" the result is CycleComplémentaire. A number
								// outside 0 to 3 leaves the previous result. Non-numeric text
								// throws into the catch, which resets to CycleMaternelle even if
								// an earlier entry had matched.
								switch (int.Parse(entryValue))
								{
								case 0:
									result = Cycles.CycleMaternelle;
									break;
								case 1:
									result = Cycles.CyclePrimaire;
									break;
								case 2:
									result = Cycles.CycleComplémentaire;
									break;
								case 3:
									result = Cycles.CycleSecondaire;
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				result = Cycles.CycleMaternelle;
			}
			return result;
		}

		public static int GetSubCategoryId(string param, int lang)
		{
			int result = 0;
			try
			{
				string[] entries = param.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					// For "subcategoryid=7;x=1" the result is 7. A later entry containing
					// "subcategoryid" overrides it, and a non-numeric value makes the whole call
					// return 0.
					if (entries[i].Contains("subcategoryid"))
					{
						string[] keyValue = entries[i].Split('=');
						if (keyValue.Length > 1)
						{
							string entryValue = keyValue[1];
							if (entryValue != "")
							{
								result = int.Parse(entryValue);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				result = 0;
			}
			return result;
		}

		public static string Getparam(string param, int lang)
		{
			string result = "";
			try
			{
				string[] entries = param.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					// Any entry containing "param" matches, whether the word sits in the key or
					// the value. No match returns "", while an exception, such as from a null
					// string, returns "0".
					if (entries[i].Contains("param"))
					{
						string[] keyValue = entries[i].Split('=');
						if (keyValue.Length > 1)
						{
							string entryValue = keyValue[1];
							if (entryValue != "")
							{
								result = entryValue;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				result = "0";
			}
			return result;
		}

		public static int[] GetStafCat(string param, int lang)
		{
			string idList = "";
			try
			{
				string[] entries = param.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					if (entries[i].Contains("SaffCat"))
					{
						string[] keyValue = entries[i].Split('=');
						if (keyValue.Length > 1)
						{
							string entryValue = keyValue[1];
							if (entryValue != "")
							{
								idList = entryValue;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				idList = "0";
			}
			// With "SaffCat=3,x,5" the texts are "3", "x" and "5"; "x" fails TryParse, so the
			// result is [3, 5]. No match leaves idList empty and gives an empty array, while an
			// exception gives [0].
			string[] idTexts = idList.Split(',');
			int value = 0;
			// The where clause writes each parsed number into value and the select reads it back.
			// This works because the query passes one element through both clauses before taking
			// the next.
			return (from s in idTexts
				where int.TryParse(s, out value)
				select value).ToArray();
		}

		public static int[] GetPageIdsfr(string param, int lang)
		{
			string idList = "";
			try
			{
				string[] entries = param.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					if (entries[i].Contains("PageIdsfr"))
					{
						string[] keyValue = entries[i].Split('=');
						if (keyValue.Length > 1)
						{
							string entryValue = keyValue[1];
							if (entryValue != "")
							{
								idList = entryValue;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				idList = "0";
			}
			string[] idTexts = idList.Split(',');
			int value = 0;
			return (from s in idTexts
				where int.TryParse(s, out value)
				select value).ToArray();
		}

		/// <summary>
		/// Reads the "PageIds=" entry; the French "PageIdsfr=" entry is GetPageIdsfr's.
		/// </summary>
		public static int[] GetPageIds(string param, int lang)
		{
			string idList = "";
			try
			{
				string[] entries = param.Split(';');
				for (int i = 0; i < entries.Length; i++)
				{
					// Including '=' keeps this from matching "PageIdsfr=" entries, which do not
					// contain "PageIds=". Parsing the id list then works as in GetStafCat.
					if (entries[i].Contains("PageIds="))
					{
						string[] keyValue = entries[i].Split('=');
						if (keyValue.Length > 1)
						{
							string entryValue = keyValue[1];
							if (entryValue != "")
							{
								idList = entryValue;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
				idList = "0";
			}
			string[] idTexts = idList.Split(',');
			int value = 0;
			return (from s in idTexts
				where int.TryParse(s, out value)
				select value).ToArray();
		}

		public static Type GetTheType(string classname)
		{
			// Prefixes the name with this namespace. Type.GetType returns null when no such type
			// is found in the calling assembly or the core library.
			return Type.GetType("torderex.edu.lb." + classname);
		}

		public static string GetTitleEvents(int Lang)
		{
			// Lang 2 picks the French default; any other value picks the English one.
			string text = (Lang == 2) ? "Événements" : "Events";
			try
			{
				// A non-empty EventsTitle replaces the default. If the main page is not a
				// pages.MainPage, the cast gives null, the property read throws, and the catch
				// keeps the default.
				if ((Xamarin.Forms.Application.Current.MainPage as pages.MainPage).EventsTitle != "")
				{
					text = (Xamarin.Forms.Application.Current.MainPage as pages.MainPage).EventsTitle;
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return text;
		}

		public static string GetTitleNews(int Lang)
		{
			string text = (Lang == 2) ? "Quoi de Neuf" : "News";
			try
			{
				if ((Xamarin.Forms.Application.Current.MainPage as pages.MainPage).NewsTitle != "")
				{
					text = (Xamarin.Forms.Application.Current.MainPage as pages.MainPage).NewsTitle;
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return text;
		}

		public static string GetTitleClubs(int Lang)
		{
			string text = (Lang == 2) ? "Clubs et Comités" : "Clubs and Committees";
			try
			{
				if ((Xamarin.Forms.Application.Current.MainPage as pages.MainPage).ClubsTitle != "")
				{
					text = (Xamarin.Forms.Application.Current.MainPage as pages.MainPage).ClubsTitle;
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return text;
		}

		public static string GetTitleClassPhotos(int Lang)
		{
			// This default is the same in every language.
			string text = "Promotions";
			try
			{
				if ((Xamarin.Forms.Application.Current.MainPage as pages.MainPage).ClassphotosTitle != "")
				{
					text = (Xamarin.Forms.Application.Current.MainPage as pages.MainPage).ClassphotosTitle;
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return text;
		}

		public static string GetTitleActivities(int Lang)
		{
			string text = (Lang == 2) ? "Activités" : "Activities";
			try
			{
				if ((Xamarin.Forms.Application.Current.MainPage as pages.MainPage).ActivitiesTitle != "")
				{
					text = (Xamarin.Forms.Application.Current.MainPage as pages.MainPage).ActivitiesTitle;
				}
			}
			catch (Exception ex)
			{
				ex.Message.ToString();
			}
			return text;
		}

		public static string GetTous(int Lang)
		{
			// Lang 1 gives "All"; 2 and every other value give "Tous".
			string result = "Tous";
			if (Lang == 1)
			{
				result = "All";
			}
			if (Lang == 2)
			{
				result = "Tous";
			}
			return result;
		}
	}
}
