/*
 * Holds one shared settings instance, loaded from cfg.cfg in the working directory on first use of
 * the class. Getters and setters change only memory; Save writes the file.
 */
namespace Belvalia.Config
{
	/// <summary>
	/// Handle main config
	/// </summary>
	public class GeneralConfig
	{
		public static string GetUrlPrefix() {
			return config.urlPrefix;
		}
		
		public static string GetLanguage() {
			return config.language;
		}
		
		public static bool GetTestMode() {
			return config.testMode;
		}
		
		public static void SetUrlPrefix(string _urlPrefix) {
			config.urlPrefix = _urlPrefix;
		}
		
		public static void SetLanguage(string _language) {
			config.language = _language;
		}
		
		public static void SetTestMode(bool _testMode) {
			config.testMode = _testMode;
		}
		
		public static bool Save() {
			return config.SaveFile();
		}
		
		public const string defaultUrlPrefix = "http://game-server.example";
		
		/// <summary>
		/// Created on first use of the class, so loading runs before any getter returns.
		/// </summary>
		private static GeneralConfig config = new GeneralConfig();
		
		public string language = "ja-JP";
		public string urlPrefix = defaultUrlPrefix;
		public bool testMode = true;
		
		/// <summary>
		/// A missing or unreadable file leaves the initializer defaults, including testMode true.
		/// </summary>
		private GeneralConfig() {
			try {
				System.IO.StreamReader sr = new System.IO.StreamReader( "cfg.cfg" ) ;
				
				// Line order is fixed: language, prefix, test flag. Must match SaveFile. A short
				// file keeps the defaults for the missing language and prefix lines.
				language = sr.ReadLine() ?? language;
				urlPrefix = sr.ReadLine() ?? urlPrefix;
				string _testMode = sr.ReadLine();
				// Only the exact text "true" enables test mode; a missing third line or "True"
				// gives false.
				if (_testMode == "true") {
					testMode = true;
				} else {
					testMode = false;
				}
				
				sr.Close();
			} catch {
				// Ignored >_<
			}
		}
		
		
		/// <summary>
		/// Overwrites cfg.cfg in the order the constructor reads; any exception returns false
		/// rather than throwing.
		/// </summary>
		private bool SaveFile() {
			try {
				System.IO.StreamWriter sw = new System.IO.StreamWriter( "cfg.cfg" ) ;
				
				sw.WriteLine(language);
				sw.WriteLine(urlPrefix);
				if (testMode) {
					sw.WriteLine("true");
				} else {
					sw.WriteLine("false");
				}
				
				sw.Close();
			} catch {
				return false;
			}
			
			return true;
		}
	}
}
