/*
 * Static helpers for a Unity game: integer and scale helpers, a seeded shuffle that scrambles a
 * character array, coroutines that fetch leaderboard bytes and news XML, and Base64 encodings with
 * a one-byte key. Both shuffle overloads write the shared seed before drawing from Rand.
 * DownloadLeaderboard and DownloadNews both set downloadFinished, which IsLoadingCompleted
 * reports. ResetDownload must run before DownloadNews, because LoadXml appends to AllNews, which
 * starts null. News bodies are cached per category on Main and reused for up to an hour.
 */
using System.Collections;
using System.Text;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;

public class Utilities : MonoBehaviour
{
	/// <summary>
	/// State of Rand. Each shuffle overwrites it before its first draw, so a given seed always
	/// yields the same arrangement.
	/// </summary>
	private static int seed = 0;
	private static bool downloadFinished = false;
	/// <summary>
	/// Raw response bytes from the last successful DownloadLeaderboard; null before that.
	/// </summary>
	private static byte[] leaderboard = null;
	/// <summary>
	/// Null until ResetDownload creates it; LoadXml reads its Count and would fail on null.
	/// </summary>
	public static List<News> AllNews = null;
	
	public static void Swap<T>(ref T o0, ref T o1)
	{
		T temp = o0;
		o0 = o1;
		o1 = temp;
	}
	
	public static int Max(int o0, int o1)
	{
		return o0 > o1 ? o0 : o1;
	}
	
	public static int Min(int o0, int o1)
	{
		return o0 < o1 ? o0 : o1;
	}
	
	/// <summary>
	/// Below the minimum gives the minimum, otherwise above the maximum gives the maximum, e.g.
	/// Clamp(5, 0, 3) = 3.
	/// </summary>
	public static int Clamp(int val, int minInclusive, int maxInclusive)
	{
		if(val < minInclusive)
		{
			val = minInclusive;
		}
		else if(val > maxInclusive)
		{
			val = maxInclusive;
		}
		return val;
	}
	
	public static string EscapeURL(string url)
	{
		// EscapeURL writes spaces as '+', and the replace turns them into %20, so "a b" becomes
		// "a%20b".
		return UnityWebRequest.EscapeURL(url).Replace("+", "%20");
	}
	
	public static Vector3 HelperClick()
	{
		// The sine runs at 8 rad/s, so x and y scale between 0.92 and 1.08 about every 0.79 s,
		// while z stays 1.
		float size = Mathf.Sin(Time.timeSinceLevelLoad * 8f) * 0.08f;
		return new Vector3(1.0f + size, 1.0f + size, 1.0f);
	}

	private static int Rand()
	{
		// Advances seed with int wraparound and keeps bits 16 to 30, so results lie in 0..32767;
		// the mask also removes sign bits left by the arithmetic shift of a negative seed.
		return ((seed = ((seed * 214013) + 4870994)) >> 16) & 0x7fff;  
	}

	/// <summary>
	/// The seed packs four 5-bit corner differences into bits 5 to 24, so it is zero only when
	/// every difference is a multiple of 32, for example when all corners are at their originals.
	/// In that case the message is a plain copy. message must be at least as long as
	/// messageOriginal for CopyTo.
	/// </summary>
	public static void ObfuscateMessage(ref char[] message, ref char[] messageOriginal) {

		// Masking with 31 keeps negative differences in range: -1 & 31 = 31.
		int i0 = (Logic.Instance().GetCorner(0) - Logic.Instance().GetOriginalCorner(0)) & 31;
		int i1 = (Logic.Instance().GetCorner(1) - Logic.Instance().GetOriginalCorner(1)) & 31;
		int i2 = (Logic.Instance().GetCorner(2) - Logic.Instance().GetOriginalCorner(2)) & 31;
		int i3 = (Logic.Instance().GetCorner(3) - Logic.Instance().GetOriginalCorner(3)) & 31;

		seed = (i0 << 5) | (i1 << 10) | (i2 << 15) | (i3 << 20);
		
		// Starting from a fresh copy makes the result depend only on the seed and the original,
		// not on what message held before.
		messageOriginal.CopyTo(message, 0);
		if(seed != 0) 
		{
			// Up to four rounds of 3 × length random swaps each. The loop stops at the first round
			// whose result differs from the original. An empty message makes no draws, so Rand % 0
			// is never reached.
			for(int i = 0; i < 4; i++)
			{
				int message_length = message.Length;
				for(int j = 0; j < 3; j++) 
				{
					for(int l = 0; l < message_length; l++) 
					{
						// The two indices can be equal, which makes the swap a no-op.
						int message_index_0 = Rand() % message_length;
						int message_index_1 = Rand() % message_length;
						Swap(ref message[message_index_0], ref message[message_index_1]);
					}
				}
				
				if(!(message.SequenceEqual(messageOriginal)))
				{
					break;
				}
			}
			

			// If four rounds still match the original, as with a one-character or all-identical
			// message, every character becomes '?', so the plain text is not shown while the seed
			// is nonzero.
			if(message.SequenceEqual(messageOriginal))
			{
				for(int i = 0; i < message.Length; ++i) 
				{
					message[i] = '?';
				}
			}
		}
	}
	
	/// <summary>
	/// Same shuffle as the corner overload, but the seed comes from level and xLevel. Each of a to
	/// h adds three overlapping 3-bit fields, giving 0..21. Example: level = 1, xLevel = 0 gives a
	/// = 1, all others 0, i0 = (0 - 1) &amp; 31 = 31, and seed = 31 &lt;&lt; 5 = 992.
	/// </summary>
	public static void ObfuscateMessage(ref char[] message, ref char[] messageOriginal, int level, int xLevel)
	{
		int a = ((level >> 0) & 7) + ((level >> 3) & 7) + ((level >>  9) & 7);
		int b = ((level >> 3) & 7) + ((level >> 6) & 7) + ((level >> 15) & 7);
		int c = ((level >> 9) & 7) + ((level >> 18) & 7) + ((level >> 21) & 7);
		int d = ((level >> 15) & 7) + ((level >> 21) & 7) + ((level >> 24) & 7);
		int e = ((xLevel >> 0) & 7) + ((xLevel >> 3) & 7) + ((xLevel >>  9) & 7);
		int f = ((xLevel >> 3) & 7) + ((xLevel >> 6) & 7) + ((xLevel >> 15) & 7);
		int g = ((xLevel >> 9) & 7) + ((xLevel >> 18) & 7) + ((xLevel >> 21) & 7);
		int h = ((xLevel >> 15) & 7) + ((xLevel >> 21) & 7) + ((xLevel >> 24) & 7);
		// Differences lie in -21..21, so the seed is zero exactly when e == a, f == b, g == c and
		// h == d. Equal level and xLevel therefore give a plain copy.
		int i0 = (e - a) & 31;
		int i1 = (f - b) & 31;
		int i2 = (g - c) & 31;
		int i3 = (h - d) & 31;

		seed = (i0 << 5) | (i1 << 10) | (i2 << 15) | (i3 << 20);
		
		messageOriginal.CopyTo(message, 0);
		if(seed != 0) 
		{
			for(int i = 0; i < 4; i++)
			{
				int message_length = message.Length;
				for(int j = 0; j < 3; j++) 
				{
					for(int l = 0; l < message_length; l++) 
					{
						int message_index_0 = Rand() % message_length;
						int message_index_1 = Rand() % message_length;
						Swap(ref message[message_index_0], ref message[message_index_1]);
					}
				}
				
				if(!(message.SequenceEqual(messageOriginal)))
				{
					break;
				}
			}
			

			if(message.SequenceEqual(messageOriginal))
			{
				for(int i = 0; i < message.Length; ++i) 
				{
					message[i] = '?';
				}
			}
		}
	}

	/// <summary>
	/// Clears the flag and replaces the news list, and leaves the leaderboard bytes untouched.
	/// </summary>
	public static void ResetDownload()
	{
		downloadFinished = false;
		AllNews = new List<News>();
	}

	public static bool IsLoadingCompleted()
	{
		return downloadFinished;
	}

	/// <summary>
	/// Must be run via StartCoroutine. The body is printed to the console whenever there is no
	/// network error, even for HTTP error statuses.
	/// </summary>
	public static IEnumerator UploadUserStats(string url)
	{
		using (UnityWebRequest www = UnityWebRequest.Get(url))
		{
			yield return www.SendWebRequest();
			if (!www.isNetworkError)
			{
				print(www.downloadHandler.text);
			}
		}
	}

	public static IEnumerator DownloadLeaderboard(string url)
	{
		using (UnityWebRequest www = UnityWebRequest.Get(url))
		{
			yield return www.SendWebRequest();
			if (!www.isNetworkError && !www.isHttpError)
			{
				leaderboard = www.downloadHandler.data;
				// The flag stays false on a network or HTTP error. It is shared with DownloadNews.
				downloadFinished = true;
			}
		}
	}

	public static IEnumerator DownloadNews(string url)
	{
		// Taken once before any request, so UpdatedDate records when the fetch started.
		DateTime currentTime = DateTime.Now;
		// Each category follows the same pattern: fetch when the cached copy is at least an hour
		// old, otherwise parse the cached text. Example: updated at 10:00, a call at 10:59 uses
		// the cache and one at 11:00 fetches. A value with no case leaves AllNews untouched but
		// still sets the flag.
		switch(Main.Instance().GetNews())
		{
			case Main.News.World:
			{
				TimeSpan delta = currentTime - Main.Instance().WorldNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						// On a network or HTTP error nothing is loaded, yet the flag below is still set.
						if (!www.isNetworkError && !www.isHttpError)
						{
							// The cache is written only after a successful fetch, so a failed
							// fetch is retried on the next call.
							LoadXml(www.downloadHandler.text);
							Main.Instance().WorldNews.UpdatedDate = currentTime;
							Main.Instance().WorldNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					// A null or empty cached body loads nothing, since LoadXml skips it.
					LoadXml(Main.Instance().WorldNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Local:
			{
				TimeSpan delta = currentTime - Main.Instance().LocalNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().LocalNews.UpdatedDate = currentTime;
							Main.Instance().LocalNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().LocalNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Business:
			{
				TimeSpan delta = currentTime - Main.Instance().BusinessNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().BusinessNews.UpdatedDate = currentTime;
							Main.Instance().BusinessNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().BusinessNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Technology:
			{
				TimeSpan delta = currentTime - Main.Instance().TechnologyNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().TechnologyNews.UpdatedDate = currentTime;
							Main.Instance().TechnologyNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().TechnologyNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Entertainment:
			{
				TimeSpan delta = currentTime - Main.Instance().EntertainmentNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().EntertainmentNews.UpdatedDate = currentTime;
							Main.Instance().EntertainmentNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().EntertainmentNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Sports:
			{
				TimeSpan delta = currentTime - Main.Instance().SportsNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().SportsNews.UpdatedDate = currentTime;
							Main.Instance().SportsNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().SportsNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Science:
			{
				TimeSpan delta = currentTime - Main.Instance().ScienceNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().ScienceNews.UpdatedDate = currentTime;
							Main.Instance().ScienceNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().ScienceNews.UpdatedContent);
				}
			}
			break;
			
			case Main.News.Health:
			{
				TimeSpan delta = currentTime - Main.Instance().HealthNews.UpdatedDate;
				if(delta.TotalHours >= 1)
				{
					using (UnityWebRequest www = UnityWebRequest.Get(url))
					{
						yield return www.SendWebRequest();
						if (!www.isNetworkError && !www.isHttpError)
						{
							LoadXml(www.downloadHandler.text);
							Main.Instance().HealthNews.UpdatedDate = currentTime;
							Main.Instance().HealthNews.UpdatedContent = www.downloadHandler.text;
						}
					}
				}
				else
				{
					LoadXml(Main.Instance().HealthNews.UpdatedContent);
				}
			}
			break;
		}
		downloadFinished = true;
	}
	
	private static void LoadXml(string xmlText)
	{
		if(xmlText != null)
		{
			if(xmlText.Length > 0)
			{
				XmlDocument xml = new XmlDocument();
				// With no resolver, external DTDs and entities are not fetched while parsing.
				xml.XmlResolver = null;
				try
				{
					xml.LoadXml(xmlText);
				}
				catch (XmlException)
				{
					// A reply that is not XML (an error page, say) loads no news.
					return;
				}

				// Matches item elements at any depth, but only their direct children are read. A
				// repeated child name keeps its last value.
				foreach (XmlNode xmlNode in xml.GetElementsByTagName("item"))
				{
					XmlNodeList itemContents = xmlNode.ChildNodes;
					News news = new News();
					foreach(XmlNode item in itemContents)
					{
						if (item.Name == "title")
						{
							news.title = item.InnerText;
						}
						else if (item.Name == "link")
						{
							news.link = item.InnerText;
						}
						else if (item.Name == "guid")
						{
							// The guid text is stored as the timestamp field.
							news.timestamp = item.InnerText;
						}
					}
					// Items missing any of the three fields are dropped. The list is capped at
					// Logic.NbrNewsLevels, so once it is full, further loads without ResetDownload
					// add nothing.
					if(news.IsValid())
					{
						if(AllNews.Count < Logic.NbrNewsLevels)
						{
							AllNews.Add(news);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fields start null. IsValid needs all three to be non-null, and empty strings count as valid.
	/// </summary>
	public class News
	{
		public string title;
		public string link;
		public string timestamp;
		
		public News()
		{
			title = null;
			link = null;
			timestamp = null;
		}
		
		public bool IsValid()
		{
			return !(this.title == null) && !(this.link == null) && !(this.timestamp == null);
		}
	}
	
	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}

	public static byte[] GetLeaderboard()
	{
		return leaderboard;
	}
	
	/// <summary>
	/// Lowercases the text, skips space, tab, CR and LF, and folds each remaining character as h =
	/// h * 33 + c from a fixed start with int wraparound. "Ab c" and "abc" give the same mask.
	/// </summary>
	public static int GetMask(string ye) {
		char[] i0 = ye.ToLower().ToCharArray();
		int i1 = 2031358464;
		for (int i2 = 0; i2 < i0.Length; ++i2) {
			char i3 = i0[i2];
			if (i3 == ' ' || i3 == '\t' || i3 == '\r' || i3 == '\n') {
				continue;
			}
			i1 = i1 * 33 + i3; 
		}
		return i1;
	}

	/// <summary>
	/// {1, 2} gives "{ 1, 2 }", and an empty array gives "{  }".
	/// </summary>
	public static string PrintBytes(byte[] byteArray) {
		StringBuilder byteString = new StringBuilder("{ ");
		for (var i = 0; i < byteArray.Length; i++) {
			byteString.Append(byteArray[i]);
			if (i < byteArray.Length - 1) { byteString.Append(", "); }
		}
		byteString.Append(" }");
		return byteString.ToString();
	}

	//STRING BASE64
	public static string Base64Encode(string plainText) {
		if(plainText == null) {
			return null;
		}
		var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
		return System.Convert.ToBase64String(plainTextBytes);
	}
	
	//BYTES BASE64
	public static string Base64Encode(byte[] bytes) {
		if(bytes == null) {
			return null;
		}
		return System.Convert.ToBase64String(bytes);
	}
	
	//CHAR BASE64
	public static string Base64Encode(char[] Chars) {
		if(Chars == null) {
			return null;
		}
		return Base64Encode(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(Chars));
	}

	public static string Base64Decode(string base64EncodedData) {
		if(base64EncodedData == null) {
			return null;
		}
		// FromBase64String throws FormatException on malformed input, and nothing here catches it.
		var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
	}
	
	//BYTES XENCODE
	public static string XEncode(byte[] originalBuffer) {
		if(originalBuffer == null) {
			return null;
		}
		var buffer = new byte[originalBuffer.Length + 1];
		originalBuffer.CopyTo(buffer, 1);
		buffer[0] = (byte)UnityEngine.Random.Range(0, 255);
		for (var i = 1; i < buffer.Length; i++) {
			buffer[i] ^= (byte)((buffer[0] * buffer.Length * i) & 0xFF);
		}
		return Base64Encode(buffer);
	}
	
	//CHAR XENCODE
	public static string XEncode(char[] Chars) {
		if(Chars == null) {
			return null;
		}
		return XEncode(System.Text.Encoding.GetEncoding("UTF-8").GetBytes(Chars));
	}
	
	//INT XENCODE
	public static string XEncode(int value)
	{
		// Four BitConverter bytes make a 5-byte buffer, the only length XDecode accepts. XDecode
		// rebuilds the value low byte first.
		return XEncode(BitConverter.GetBytes(value));
	}

	public static int XDecode(string base64EncodedData)
	{
		if(base64EncodedData == null)
		{
			return 0;
		}
		var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		// Null and wrong lengths return 0, which cannot be told apart from an encoded 0.
		if(base64EncodedBytes.Length != 5)
		{
			return 0;
		}
		for (var i = 1; i < base64EncodedBytes.Length; i++)
		{
			base64EncodedBytes[i] ^= (byte)((base64EncodedBytes[0] * base64EncodedBytes.Length * i) & 0xFF);
		}
		return (base64EncodedBytes[1] | (base64EncodedBytes[2] << 8) | (base64EncodedBytes[3] << 16) | (base64EncodedBytes[4] << 24));
	}
	
	//CHAR XDECODE
	public static string XDecodeString(string base64EncodedData) {
		if(base64EncodedData == null) {
			return null;
		}
		var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
		for (var i = 1; i < base64EncodedBytes.Length; i++)
		{
			base64EncodedBytes[i] ^= (byte)((base64EncodedBytes[0] * base64EncodedBytes.Length * i) & 0xFF);
		}
		// Drops the key byte and keeps only the payload.
		var messageBytes = new byte[base64EncodedBytes.Length - 1];
		for(var i = 0; i < messageBytes.Length; ++i)
		{
			messageBytes[i] = base64EncodedBytes[i + 1];
		}
		return (System.Text.Encoding.UTF8.GetString(messageBytes));
	}
}
