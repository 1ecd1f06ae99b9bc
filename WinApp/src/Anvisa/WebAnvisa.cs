/*
 * Automates a pharmacy's session with the ANVISA SNGPC and product-lookup web sites. It posts
 * forms and scrapes the returned HTML with regular expressions. DoLogin (or GetEnterprises) runs
 * the multi-step login and leaves the HTTP session in webMethods, which every Post and Get sends
 * through. ExportInventoryProducts checks DCBs, supplier CNPJs and MS registrations against the
 * site and stops if any is unknown; otherwise it deletes every line already entered and resubmits
 * the given chemistries and medicines, while the Import methods read the inventory back lot by
 * lot. Per-item requests run on thread-pool workers throttled through the shared downloadCounter,
 * downloadEvent and asyncException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using WinApp.Progress;
using System.Web.Services.Protocols;
using SoftwareErp.Lib.Web;

namespace WinApp.Anvisa
{
	/// <summary>
	/// Every batch method shares downloadCounter, downloadEvent and asyncException, so each one
	/// takes lock(this) around its queue-and-wait cycle, and ExportInventoryProducts calls them one
	/// after another. SendChemistry and SendMedicineAsync read caches that only the Verify methods
	/// fill, so verifying and sending have to use the same instance.
	/// </summary>
	public class WebAnvisa
	{
		#region Static Fields
		/// <summary>
		/// Captures a whole select element, lazily up to its first closing tag, with its attribute
		/// text and inner HTML. Singleline lets the inner HTML span line breaks, and IgnoreCase
		/// accepts upper-case tags. optionRegex, trRegex, tdRegex and aRegex follow the same shape
		/// for their own tags.
		/// </summary>
		static Regex selectRegex = new Regex(@"<[\s]*select(?<attributes>[^>]*)>(?<content>.*?)<[\s]*/[\s]*select[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static Regex optionRegex = new Regex(@"<[\s]*option(?<attributes>[^>]*)>(?<content>.*?)<[\s]*/[\s]*option[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// The six attribute regexes accept a double-quoted, single-quoted or bare value and put it
		/// in the group 'value', so callers read Groups["value"] whatever quoting the page used. A
		/// bare value stops at whitespace or '&gt;'. They search anywhere in the text given, so
		/// callers usually pass only one tag's attribute text.
		/// </summary>
		static Regex nameRegex = new Regex(@"name[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex hrefRegex = new Regex(@"href[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex valueRegex = new Regex(@"value[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex idRegex = new Regex(@"id[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex onClickRegex = new Regex(@"onclick[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex onMouseOverRegex = new Regex(@"onmouseover[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		/// <summary>
		/// Captures the inner HTML of a form; MountQuery uses only the first match, so inputs of
		/// any later form on the page are ignored.
		/// </summary>
		static Regex formRegex = new Regex(@"<[\s]*form[^>]*>(?<content>.*?)<[\s]*/[\s]*form[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Input tags have no closing tag, so only the attribute text up to the first '&gt;' is
		/// captured.
		/// </summary>
		static Regex inputRegex = new Regex(@"<[\s]*input(?<attributes>[^>]*)>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static Regex trRegex = new Regex(@"<[\s]*tr(?<attributes>[^>]*)>(?<content>.*?)<[\s]*/[\s]*tr[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static Regex tdRegex = new Regex(@"<[\s]*td(?<attributes>[^>]*)>(?<content>.*?)<[\s]*/[\s]*td[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static Regex aRegex = new Regex(@"<[\s]*a(?<attributes>[^>]*)>(?<content>.*?)<[\s]*/[\s]*a[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Yields each run of one or more characters between single quotes; for example, the
		/// arguments of f('10','abc') give "10" and "abc" in order. An empty '' argument yields no
		/// entry of its own, so the fixed indexes later applied to these lists count only non-empty
		/// quoted arguments.
		/// </summary>
		static Regex regSepRegex = new Regex(@"\'(?<value>[^\']+)\'", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Takes the text between the first '(' and the next comma, e.g. f(42,'x') gives "42"; the
		/// Recover methods use it to pull a line's sequence number out of an onclick handler.
		/// </summary>
		static Regex hidSeqSepRegex = new Regex(@"\((?<value>[^,]+),", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Takes the text before the first '#', e.g. "12345678000195#Name" gives "12345678000195";
		/// a value with no '#' does not match and yields an empty string.
		/// </summary>
		static Regex cnpjRegex = new Regex(@"(?<value>[^\#]+)\#", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Matches a th cell followed, after only whitespace, by a td cell, giving a label/value
		/// pair; GetMedicineInfo switches on the trimmed label text.
		/// </summary>
		static Regex thtdRegex = new Regex(@"<[\s]*th(?<attributes>[^>]*)>(?<thcontent>.*?)<[\s]*/[\s]*th[^>]*>\s*<[\s]*td(?<attributes>[^>]*)>(?<tdcontent>.*?)<[\s]*/[\s]*td[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Matches four adjacent td cells; GetMedicineInfo reads only the first, named
		/// 'presentation', from each details row where the pattern matches.
		/// </summary>
		static Regex tdtdtdRegex = new Regex(@"<[\s]*td(?<attributes>[^>]*)>(?<presentation>.*?)<[\s]*/[\s]*td[^>]*>\s*<[\s]*td(?<attributes>[^>]*)>(?<param0>.*?)<[\s]*/[\s]*td[^>]*>\s*<[\s]*td(?<attributes>[^>]*)>(?<param1>.*?)<[\s]*/[\s]*td[^>]*>\s*<[\s]*td(?<attributes>[^>]*)>(?<param2>.*?)<[\s]*/[\s]*td[^>]*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// Any single tag, from '&lt;' to the next '&gt;'; RemoveTags uses it.
		/// </summary>
		static Regex tagRegex = new Regex(@"<[^>]*>");

		/// <summary>
		/// Splits a CRF value at its first slash: the part before is the number and everything
		/// after is the state, e.g. "12345/SP" gives "12345" and "SP".
		/// </summary>
		static Regex crfSplitterRegex = new Regex(@"(?<crf>[^\/]+)\/(?<uf>[^$]+)", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// A parenthesised group at the very end of the text plus trailing whitespace, e.g. the "
		/// (CRF 123)" in "Name (CRF 123)".
		/// </summary>
		static Regex endParentesisRegex = new Regex(@"\([^\)]+\)\s*$", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		
		/// <summary>
		/// Matches a TBODY opening tag immediately followed by exactly three TR rows, the shape of
		/// one receipt block. match.Value holds all three rows, which the validation methods split
		/// again with ROW_REGEX.
		/// </summary>
		static Regex VALIDATION_REGEX = new Regex(@"<\s*TBODY\s*>(\s*<\s*TR[^>]*>(.*?)<\s*/\s*TR\s*>){3}", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		/// <summary>
		/// ROW_REGEX, DATA_REGEX and TABLE_REGEX each capture one element's inner HTML in the group
		/// 'inner'; IgnoreCase lets the upper-case tag names in the patterns match any case.
		/// </summary>
		static Regex ROW_REGEX = new Regex(@"<\s*TR[^>]*>(?<inner>.*?)<\s*/\s*TR\s*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static Regex DATA_REGEX = new Regex(@"<\s*TD[^>]*>(?<inner>.*?)<\s*/\s*TD\s*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);
		static Regex TABLE_REGEX = new Regex(@"<\s*TABLE[^>]*>(?<inner>.*?)<\s*/\s*TABLE\s*>", RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase);

		/// <summary>
		/// Process-wide cache of login sessions keyed by email, password and CNPJ digits. It is
		/// static and wrapped by Hashtable.Synchronized, so every WebAnvisa instance that logs in
		/// with the same triple within five minutes shares one HttpMethods object.
		/// </summary>
		private static Hashtable gobjLoginInfoMap = Hashtable.Synchronized(new Hashtable());
		#endregion
		
		#region Constants
		/// <summary>
		/// Default attempt count for Post and Get; a request that fails every time is tried 25
		/// times before WebAnvisaException is thrown.
		/// </summary>
		private const int MAX_RETRIES = 25;
		/// <summary>
		/// Throttle limit for the worker queues. Dispatch waits while downloadCounter &gt;
		/// CONNECTION_COUNT, so a new item is queued only when at most 5 are running, which allows
		/// up to 6 at once.
		/// </summary>
		private const int CONNECTION_COUNT = 5;

		/// <summary>
		/// Positions that GetMedicineInformationAsync reads in the per-row list: the quoted
		/// onmouseover arguments come first, then the plain cell texts the worker appends.
		/// </summary>
		private const int MED_NAME = 0;
		private const int MED_MANUFACTURER = 1;
		private const int MED_PRESENTATION = 2;
		private const int MED_REG_MS = 3;

		/// <summary>
		/// Positions in the same per-row list for chemistry rows; CHEM_SUPPLIER holds
		/// comma-separated supplier names and CHEM_LEN a quantity text whose suffix gives the unit.
		/// </summary>
		private const int CHEM_INSUME = 0;
		private const int CHEM_SUPPLIER = 1;
		private const int CHEM_DCB = 3;
		private const int CHEM_LEN = 5;
		#endregion

		#region Fields
		/// <summary>
		/// Public field behind ImportInventoryController; when set, the Import methods hand it a
		/// progress control before dispatch and terminate it in a finally block.
		/// </summary>
		public IProgressController mobjImportInventoryController;
		/// <summary>
		/// Set to true only when DoLogin finds the requested CNPJ on the company data page.
		/// </summary>
		private bool mblnLoggedIn;
		/// <summary>
		/// Count of queued workers not yet finished. The dispatcher increments it before queuing
		/// and each worker decrements it in its finally block, always through Interlocked.
		/// </summary>
		private int downloadCounter;
		/// <summary>
		/// Holds an exception from a worker of the current batch; each failing worker overwrites
		/// it. The dispatcher stops queuing once it is non-null and rethrows it after all workers
		/// end.
		/// </summary>
		private Exception asyncException;
		/// <summary>
		/// Carries the HTTP session for every Post and Get; DoLogin swaps it for the cached object
		/// from gobjLoginInfoMap.
		/// </summary>
		private HttpMethods webMethods = new HttpMethods();
		/// <summary>
		/// Supplier form data from VerifyAllSuppliers, keyed by the CNPJ reduced to digits with
		/// CleanDots; SendChemistry looks suppliers up by the same key.
		/// </summary>
		public Dictionary<string, NameValueCollection> mobjSupplierInfoByCnpj = new Dictionary<string, NameValueCollection>();
		/// <summary>
		/// DCB lookup form data from VerifyAllChemistries, keyed by the DCB lower-cased and
		/// trimmed, which is also the key SendChemistry uses.
		/// </summary>
		public Dictionary<string, NameValueCollection> mobjChemistryInfoByDcb = new Dictionary<string, NameValueCollection>();
		/// <summary>
		/// mstrEmail, mstrPassword and mstrCnpj are written only after a successful DoLogin.
		/// </summary>
		private string mstrEmail = string.Empty;
		private string mstrPassword = string.Empty;
		private string mstrCnpj = string.Empty;
		private object blebs = new object();
		/// <summary>
		/// Medicine lookup form data keyed by the MS registration exactly as given.
		/// GetInputMedicineInfoAsync fills it under its own lock, VerifyMedicines clears it first,
		/// and SendMedicineAsync reads it.
		/// </summary>
		private Dictionary<string, NameValueCollection> mobjMedicineInfos = new Dictionary<string, NameValueCollection>();
		/// <summary>
		/// Unknown MS registrations (as CleanDots digits), DCBs and CNPJs (lower-cased and trimmed)
		/// found during verification. Entries are only ever added in this class, so a non-empty
		/// list makes every later ExportInventoryProducts on this instance stop before sending.
		/// </summary>
		private List<string> mobjMedicineErrorList = new List<string>();
		private List<string> mobjChemistryErrorList = new List<string>();
		private List<string> mobjSupplierErrorList = new List<string>();
		/// <summary>
		/// Results of the Import methods; workers fill them under lock, and each import clears them
		/// at its start.
		/// </summary>
		private List<ChemistryInfo> chemistryList = new List<ChemistryInfo>();
		private List<MedicineInfo> medicineList = new List<MedicineInfo>();
		/// <summary>
		/// Auto-reset signal that each worker sets when it finishes. Dispatchers wait on it and
		/// re-check downloadCounter in a loop, because one wake-up can stand for several finished
		/// workers and a leftover signal only causes one extra check.
		/// </summary>
		private AutoResetEvent downloadEvent = new AutoResetEvent(false);
		/// <summary>
		/// Maps a supplier name to the CNPJ list FindCnpj returned, so each supplier name is
		/// searched on the site once per instance.
		/// </summary>
		private Dictionary<string, string[]> mobjSupplierCnpjSet = new Dictionary<string, string[]>();
		private string LOGIN_ERROR_MESSAGE = "Não foi possível fazer login na ANVISA.\nVerifique se o seu login na ANVISA está funcionando corretamente.";
		#endregion

		public WebAnvisa()
		{
		}

		/// <summary>
		/// Same value as the public field mobjImportInventoryController.
		/// </summary>
		public IProgressController ImportInventoryController
		{
			get
			{
				return mobjImportInventoryController;
			}
			set
			{
				mobjImportInventoryController = value;
			}
		}

		#region Events
		/// <summary>
		/// Carries the answer to the overwrite-inventory question. Yes starts false, so with no
		/// handler attached, or one that leaves it unset, RecoverInputChemistries and
		/// RecoverInputMedicines cancel the export.
		/// </summary>
		public class ChoiceArgs : System.EventArgs 
		{
			private bool mblnChooseYes;

			public ChoiceArgs()
			{
			}

			public bool Yes
			{
				get
				{
					return this.mblnChooseYes;
				}
				set
				{
					this.mblnChooseYes = value;
				}
			}
		}

		public delegate void ChoiceHandler(object sender, ChoiceArgs e);
		/// <summary>
		/// Raised on the thread running ExportInventoryProducts when the site asks whether to keep
		/// the existing inventory; the handler sets Yes to continue.
		/// </summary>
		public event ChoiceHandler OnOverwriteInventoryChoice;
		
		/// <summary>
		/// Holds the company list offered at login and the chosen one; the login methods fill
		/// SelectedEnterprise from their own queue.
		/// </summary>
		public class EnterpriseArgs : System.EventArgs
		{
			private EnterpriseInfo mobjSelectedEnterprise;
			private EnterpriseInfo[] mobjEnterprises;

			/// <summary>
			/// The list is mandatory; a null array throws ArgumentNullException at construction.
			/// </summary>
			public EnterpriseArgs(EnterpriseInfo[] enterprises)
			{
				if (enterprises == null)
				{
					throw new ArgumentNullException("enterprises");
				}
				mobjEnterprises = enterprises;
			}

			public EnterpriseInfo[] Enterprises
			{
				get
				{
					return mobjEnterprises;
				}
			}

			public EnterpriseInfo SelectedEnterprise
			{
				get
				{
					return mobjSelectedEnterprise;
				}
				set
				{
					mobjSelectedEnterprise = value;
				}
			}
		}

		public delegate void EnterpriseHandle(object sender, EnterpriseArgs e);

		public delegate void TraceHandler(string trace);
		/// <summary>
		/// Progress text; it is also raised from thread-pool workers, so handlers may run on
		/// threads other than the caller's.
		/// </summary>
		public event TraceHandler OnTrace;

		public delegate void WarningHandler(string title, string description);
		/// <summary>
		/// Raised with a short title and a longer description for each unknown registration, DCB or
		/// CNPJ; during VerifyMedicines it comes from worker threads.
		/// </summary>
		public event WarningHandler OnWarning;
		#endregion

		#region Utility Methods
		/// <summary>
		/// Raises OnTrace only when a handler is attached, so tracing with no subscriber does
		/// nothing.
		/// </summary>
		private void WriteTrace(string trace)
		{
			if (OnTrace != null)
			{
				OnTrace(trace);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Rewrites the two hard-coded site prefixes to the base addresses from application
		/// settings. The hosts can therefore change without editing the URIs in this class, and a
		/// URI that starts with neither prefix passes through unchanged.
		/// </summary>
		private static Uri ToSettingsHost(Uri uri)
		{
			string url = uri.AbsoluteUri.Replace("http://sngpc.anvisa.gov.br/", Properties.Settings.Default.WinApp_Anvisa_Sngpc);
			return new Uri(url.Replace("http://www7.anvisa.gov.br/datavisa/", Properties.Settings.Default.WinApp_Anvisa_Datavisa));
		}

		/// <summary>
		/// Blocks the calling thread for fixedMiliseconds plus a random extra below varMiliseconds;
		/// for example, (1000, 500) sleeps between 1000 and 1499 ms. Random.Next(0) returns 0, so a
		/// zero variation gives a fixed sleep.
		/// </summary>
		private void SleepRandomized(int fixedMiliseconds, int varMiliseconds)
		{
			Random rnd = new Random();
			Thread.Sleep(fixedMiliseconds + rnd.Next(varMiliseconds));
		}
		
		/// <summary>
		/// Posts keyValues through the shared webMethods session and returns the whole body,
		/// retrying on any exception up to maxRetries times. After the last failure it throws
		/// WebAnvisaException; a maxRetries of zero or less throws without sending anything.
		/// </summary>
		private string Post(int maxRetries, Uri uri, NameValueCollection keyValues)
		{
			// The elapsed time traced on success runs from before the first attempt, so it
			// includes failed retries.
			DateTime dtBegin = DateTime.Now;
			for(int i = 0; i< maxRetries ; i++)
			{
				// The host mapping is redone on every attempt because uriAux is passed by ref and
				// the call may replace it.
				Uri uriAux = ToSettingsHost(uri);
				try
				{
					// A fresh empty cookie string is passed each time; the session itself stays in
					// webMethods.
					string cookie = "";
					System.Diagnostics.Trace.WriteLine("-> " + uriAux.ToString());
					Stream stream = webMethods.Post( ref uriAux, ref cookie, keyValues);
					TimeSpan span = DateTime.Now - dtBegin;
					// The body is decoded with Encoding.UTF7; disposing the reader also disposes
					// the response stream.
					using(StreamReader reader = new StreamReader(stream, Encoding.UTF7))
					{
						string result = reader.ReadToEnd();
						System.Diagnostics.Trace.WriteLine(span.ToString()+ " - " + uriAux.ToString());
						return result;
					}
				}
				catch(Exception e)
				{
					// Each failure is only traced, and the loop tries again at once without
					// pausing.
					System.Diagnostics.Trace.WriteLine(e.ToString());
				}
			}
			throw new WebAnvisaException("A conexão com a ANVISA foi perdida.\nPor favor, tente novamente mais tarde.");
		}
		
		/// <summary>
		/// Post with the default MAX_RETRIES attempts.
		/// </summary>
		private string Post(Uri uri, NameValueCollection keyValues)
		{
			return Post(MAX_RETRIES, uri, keyValues);
		}

		/// <summary>
		/// Uses the same retry, host mapping and decoding as Post, but sends keyValues with
		/// webMethods.Get and always makes MAX_RETRIES attempts. Callers pass null when the request
		/// has no parameters.
		/// </summary>
		private string Get(Uri uri, NameValueCollection keyValues)
		{
			DateTime dtBegin = DateTime.Now;
			for(int i = 0; i< MAX_RETRIES ; i++)
			{
				Uri uriAux = ToSettingsHost(uri);
				try
				{
					string cookie = "";
					System.Diagnostics.Trace.WriteLine("-> " + uriAux.ToString());
					Stream stream = webMethods.Get( ref uriAux, ref cookie, keyValues);
					TimeSpan span = DateTime.Now - dtBegin;
					using(StreamReader reader = new StreamReader(stream, Encoding.UTF7))
					{
						string result = reader.ReadToEnd();
						System.Diagnostics.Trace.WriteLine(span.ToString()+ " - " + uriAux.ToString());
						return result;
					}
				}
				catch(Exception e)
				{
					System.Diagnostics.Trace.WriteLine(e.ToString());
				}
			}
			throw new WebAnvisaException("A conexão com a ANVISA foi perdida.\nPor favor, tente novamente mais tarde.");
		}

		/// <summary>
		/// Reads the IDPESSOAREPRESENTADA select of the login page into EnterpriseInfo entries
		/// (option text as Name, value as Id), skipping options with an empty value. If an option
		/// value equals myCompId, ignoring case and surrounding spaces, it returns that value and
		/// companies holds only the options up to and including it. Otherwise it returns null and
		/// companies holds all of them. myCompId must not be null, since Trim is called on it.
		/// </summary>
		private string ExtractCompanyId(string content, out EnterpriseInfo[] companies, string myCompId)
		{
			List<EnterpriseInfo> lstEnterpriseInfo = new List<EnterpriseInfo>();

			foreach(Match match in selectRegex.Matches(content))
			{
				if (nameRegex.IsMatch(match.Value))
				{
					string opName = nameRegex.Match(match.Value).Groups["value"].Value;
					// Unlike the login methods, this name comparison is case-sensitive.
					if (opName == "IDPESSOAREPRESENTADA")
					{
						foreach(Match optionMatch in optionRegex.Matches(match.Value))
						{
							if (valueRegex.IsMatch(optionMatch.Value))
							{
								string opValue = valueRegex.Match(optionMatch.Value).Groups["value"].Value;
								if (opValue != string.Empty)
								{
									string opContent = optionMatch.Groups["content"].Value;									
									
									EnterpriseInfo enterpriseInfo = new EnterpriseInfo();
									enterpriseInfo.Name = opContent;
									enterpriseInfo.Id = opValue;
									lstEnterpriseInfo.Add(enterpriseInfo);
									
									if (String.Compare(myCompId.Trim(), opValue.Trim(), true) == 0)
									{
										companies = lstEnterpriseInfo.ToArray();
										return opValue;
									}
								}
							}
						}
					}
				}
			}			
			companies = lstEnterpriseInfo.ToArray();			
			return null;
		}
		#endregion

		#region Static Methods

		/// <summary>
		/// Formats 14 CNPJ digits as NN.NNN.NNN/NNNN-NN, e.g. "12345678000195" becomes
		/// "12.345.678/0001-95". Shorter input is padded with spaces, so missing digits show as
		/// blanks, and characters past the fourteenth are dropped.
		/// </summary>
		public static string ToCnpj(string input)
		{
			while(input.Length < 14)
			{
				input = input + " ";
			}
			StringBuilder builder = new StringBuilder();

			int i = 0;
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('.');
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('.');
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('/');
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('-');
			builder.Append(input[i++]);
			builder.Append(input[i++]);

			return builder.ToString();
		}

		/// <summary>
		/// Formats 13 MS-registration digits as N.NNNN.NNNN.NNN-N, e.g. "1234567890123" becomes
		/// "1.2345.6789.012-3". Shorter input is padded with spaces, and anything past 13
		/// characters is dropped.
		/// </summary>
		public static string ToRegMs(string input)
		{
			while(input.Length < 13)
			{
				input = input + " ";
			}
			StringBuilder builder = new StringBuilder();

			int i = 0;
			builder.Append(input[i++]);
			builder.Append('.');
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('.');
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('.');
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append(input[i++]);
			builder.Append('-');
			builder.Append(input[i++]);

			return builder.ToString();
		}

		#endregion

		#region Post Methods
		/// <summary>
		/// Asks the inventory search page for a product by registration within inventory codInv.
		/// The caller parses the returned form with MountQuery, and an empty strCodApres there is
		/// taken as not found.
		/// </summary>
		private string PostRecoverMedicineDetails(string registerMS, string codInv)
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventarioPesquisa.asp");
			NameValueCollection nvc = new NameValueCollection();
			nvc["hidCodigo"] = registerMS;
			nvc["hidCodInv"] = codInv;
			nvc["hidLote"] = string.Empty;
			nvc["hidTpCons"] = "PRODUTO";
			string result = Post(uri, nvc);
			return result;
		}

		/// <summary>
		/// Looks a DCB up on the same search page with hidTpCons set to DCB; VerifyAllChemistries
		/// reads strTemDcb and strIdSubsta from the returned form.
		/// </summary>
		private string PostRecoverChemistryDetails(string dcb, string codInv)
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventarioPesquisa.asp");
			NameValueCollection nvc = new NameValueCollection();
			nvc["hidCodigo"] = dcb;
			nvc["hidCodInv"] = string.Empty;
			nvc["hidLote"] = string.Empty;
			nvc["hidTpCons"] = "DCB";
			nvc["hidEmpresa"] = string.Empty;
			string result = Post(uri, nvc);
			return result;
		}

		/// <summary>
		/// Loads the inventory entry page; GetInventoryInfo turns its form into the base field set,
		/// including hidCodInvent, that every insert and remove post starts from.
		/// </summary>
		private string PostRecoverInputInventoryInfo()
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");

			NameValueCollection nvc = new NameValueCollection();
			nvc["inventario"] = "copiado";
			string result = Get(uri, nvc);
			return result;
		}

		/// <summary>
		/// Loads the inventory view page that the Import methods and GetLastValidMovimentationDate
		/// scrape for dates and item rows.
		/// </summary>
		private string PostRecoverInventoryInfo()
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaInventario.asp");
			string result = Get(uri, null);
			return result;
		}

		/// <summary>
		/// Looks up a company by CNPJ and returns the request collection with the page's form
		/// inputs merged in by MountQuery; a form input with the same name as a request field
		/// overwrites it. Callers read strTemEmpre, strIdeEmpre and the name, AFE and AE fields.
		/// </summary>
		private NameValueCollection PostRecoverEnterprise(string cnpj, string codInv)
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventarioPesquisa.asp");
			NameValueCollection nvc = new NameValueCollection();
			nvc["hidCodigo"] = cnpj;
			nvc["hidCodInv"] = codInv;
			nvc["hidLote"] = string.Empty;
			nvc["hidTpCons"] = "EMPRESA";
			string result = Post(uri, nvc);
			MountQuery(result, nvc);
			return nvc;
		}
		
		/// <summary>
		/// Fills in the medicine-tab fields (hidAba D) and blanks the chemistry-tab fields before
		/// saving. It mutates the caller's collection, so callers pass a clone. It makes a single
		/// attempt; ExportInventoryProducts instead re-reads the server list and resends medicines
		/// that did not appear.
		/// </summary>
		private string PostInsertMedicine(NameValueCollection postQuery)
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");

			postQuery["hidAba"] = "D";
			postQuery["hidEmpresa"] = "";
			postQuery["hidSubstancia"] = "";
			postQuery["hidSequencia"] = "";
			postQuery["hidOpcao"] = "SALVAR";
			postQuery["inventario"] = "";
			postQuery["noFantasia"] = "";
			postQuery["RazaoSocial"] = "";			
			postQuery["noAFE"] = "";
			postQuery["EmpresaNao"] = "";
			postQuery["noAE"] = "";
			postQuery["txtCodDCB"] = "";
			postQuery["txtCNPJ"] = "";			
			postQuery["txtLoteFarmacia"] = "";
			postQuery["txtQtdInsumo"] = "";
			postQuery["cboTpInsumo"] = "1";
			string resultMedic = Post(1, uri, postQuery);
			return resultMedic;
		}
		
		/// <summary>
		/// Deletes the inventory line whose sequence number the caller has put in hidSequencia;
		/// unlike the insert methods it leaves hidSequencia as given. The response is not
		/// inspected, so ExportInventoryProducts checks deletions by listing the inventory again.
		/// </summary>
		private string PostRemove(NameValueCollection postQuery)
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");
			postQuery["hidAba"] = "D";
			postQuery["hidEmpresa"] = "";
			postQuery["hidSubstancia"] = "";
			postQuery["hidOpcao"] = "EXCLUIR";
			postQuery["inventario"] = "";
			postQuery["noFantasia"] = "";
			postQuery["RazaoSocial"] = "";			
			postQuery["noAFE"] = "";
			postQuery["EmpresaNao"] = "";
			postQuery["noAE"] = "";
			postQuery["txtCodDCB"] = "";
			postQuery["txtCNPJ"] = "";			
			postQuery["txtLoteFarmacia"] = "";
			postQuery["txtQtdInsumo"] = "";
			postQuery["cboTpInsumo"] = "1";
			string result = Post(uri, postQuery);
			return result;
		}

		/// <summary>
		/// Saves a chemistry line on tab F and blanks the medicine-tab fields. The caller has
		/// already set substance, supplier, lot, quantity and unit, and SendChemistry checks the
		/// returned page for the success text.
		/// </summary>
		private string PostInsertChemistry(NameValueCollection postQuery)
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");

			postQuery["hidAba"] = "F";
			postQuery["hidCodApres"] = "";
			postQuery["hidSequencia"] = "";
			postQuery["hidOpcao"] = "SALVAR";
			postQuery["inventario"] = "";
			postQuery["noComercialPr"] = "";
			postQuery["noEmpresa"] = "";
			postQuery["noApresCome"] = "";
			postQuery["noFormaFarm"] = "";
			postQuery["ProdutoNao"] = "";
			postQuery["txtRegProd"] = "";
			postQuery["txtLote"] = "";
			postQuery["txtQuantidade"] = "";
			string result = Post(uri, postQuery);
			return result;
		}
		#endregion

		#region Warning Methods
		/// <summary>
		/// Copies every input of the first form in response into col as name/value pairs. A missing
		/// attribute becomes an empty string, so nameless inputs all land on the key "", and a
		/// repeated name keeps the last value. A page with no form adds nothing. Each pair is also
		/// written to the diagnostics trace.
		/// </summary>
		private void MountQuery(string response, NameValueCollection col)
		{
			Match formMatch = formRegex.Match(response);
			string formInner = formMatch.Groups["content"].Value;
			
			foreach(Match match in inputRegex.Matches(formInner))
			{
				string name = string.Empty;
				string value = string.Empty;
				Match nameMatch = nameRegex.Match(match.Value);
				Match valueMatch = valueRegex.Match(match.Value);

				if (nameMatch.Success)
				{
					name = nameMatch.Groups["value"].Value;
				}
				if (valueMatch.Success)
				{
					value = valueMatch.Groups["value"].Value;
				}
				col[name] = value;
				System.Diagnostics.Trace.Write(name);
				System.Diagnostics.Trace.Write(" = ");
				System.Diagnostics.Trace.Write(value);
				System.Diagnostics.Trace.Write("\n");
			}
		}

		/// <summary>
		/// Returns the entry page's form fields; the Verify and Send methods copy hidCodInvent and
		/// the other hidden fields from it.
		/// </summary>
		private NameValueCollection GetInventoryInfo()
		{
			string resultInventory = PostRecoverInputInventoryInfo();
			NameValueCollection invInfos = new NameValueCollection();
			MountQuery(resultInventory, invInfos);
			return invInfos;
		}
		
		/// <summary>
		/// Worker for SendChemistries; state is {ChemistryInfo, cloned form fields}. Any exception
		/// is stored in asyncException instead of escaping the thread-pool thread, and the finally
		/// block always releases the slot and signals the dispatcher.
		/// </summary>
		private void SendChemistryAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				ChemistryInfo chemInfo = (ChemistryInfo)args[0];
				NameValueCollection inputInventory = (NameValueCollection)args[1];				
				SendChemistry(chemInfo.Dcb , chemInfo.ManufactureGroup, chemInfo.MeasureType , chemInfo.Length, chemInfo.Cnpj, inputInventory);
				// GetCultureInfo("") is the invariant culture, so the traced quantity uses a dot,
				// e.g. 2.5m shows as 2.5 and 3m as 3.0, whatever the user's culture.
				System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfo("");
				WriteTrace(string.Format("Inserindo Insumo: {0} Qtde.: {1} ({2}).", chemInfo.Name  , chemInfo.Length.ToString("0.0###", culture.NumberFormat), chemInfo.MeasureType.ToString()));
			}
			catch(Exception e)
			{
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}
		
		/// <summary>
		/// Builds the insert post for one chemistry from the caches: the substance id from
		/// mobjChemistryInfoByDcb and the supplier fields from mobjSupplierInfoByCnpj. A DCB or
		/// CNPJ that VerifyAllChemistries or VerifyAllSuppliers did not cache throws
		/// KeyNotFoundException, which the worker records as the batch failure.
		/// </summary>
		private void SendChemistry(string dcb, string manGroup, ChemistryMeasureType measureType, decimal length, string cnpj, NameValueCollection inventoryInputs)
		{			
			NameValueCollection dcbColl = mobjChemistryInfoByDcb[dcb.ToLower().Trim()];					
			inventoryInputs["hidSubstancia"] = dcbColl["strIdSubsta"];
			inventoryInputs["cboTpInsumo"] = ((int)measureType).ToString();

			NameValueCollection companyColl = mobjSupplierInfoByCnpj[CleanDots(cnpj)];
			inventoryInputs["noFantasia"] = companyColl["strNomFanta"];
			inventoryInputs["RazaoSocial"] = companyColl["strRazSocia"];
			inventoryInputs["noAFE"] = companyColl["strNumerAFE"];			
			inventoryInputs["noAE"] = companyColl["strNumeroAE"];
			inventoryInputs["hidEmpresa"] = companyColl["strIdeEmpre"];
			inventoryInputs["EmpresaNao"] = companyColl["strTemEmpre"];
			inventoryInputs["txtCodDCB"] = dcb;
			inventoryInputs["txtCNPJ"] = cnpj;
			inventoryInputs["txtLoteFarmacia"] = manGroup.ToUpper();
			// The posted quantity uses the current culture with up to four decimals, e.g. 2.5m
			// becomes "2,5" under a Brazilian culture and "2.5" under an English one.
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			inventoryInputs["txtQtdInsumo"] = length.ToString("0.0###" , culture.NumberFormat);
			string result = PostInsertChemistry(inventoryInputs);
			// Success is judged only by the confirmation text appearing in the HTML-decoded,
			// lower-cased response; any other page counts as a failure.
			if (HttpUtility.HtmlDecode(result).ToLower().IndexOf("item incluído no inventário com sucesso") == -1)
			{
				throw new WebAnvisaException("Erro ao tentar inserir insumo.");
			}
		}

		/// <summary>
		/// Lists the chemistry lines currently entered in the inventory being edited. It first
		/// checks the page for the not-available text, which throws. Then it checks for the
		/// keep-or-replace question, which asks OnOverwriteInventoryChoice and throws unless Yes is
		/// set. Finally it parses each row whose onmouseover mentions abrepopupinsumo.
		/// </summary>
		private ChemistryInfo[] RecoverInputChemistries()
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");

			NameValueCollection nvc = new NameValueCollection();
			nvc["hidTipoDeConsulta"] = "todas";
			string response = Get(uri, nvc);

			if (response.ToLower().IndexOf("inventário não disponível para edição") != -1)
			{
				throw new WebAnvisaException("Crie um novo inventário no site do SNGPC (http://sngpc.anvisa.gov.br) antes de envia-lo para a ANVISA.");
			}

			if (response.ToLower().IndexOf("deseja cadastrar um novo inventário ou permanecer com o existente?") != -1)
			{
				ChoiceArgs args = new ChoiceArgs();
				if (OnOverwriteInventoryChoice != null)
				{
					OnOverwriteInventoryChoice(this, args);
				}
				if (!args.Yes)
				{
					throw new WebAnvisaException("Processo de envio do inventário cancelado pelo usuário.");
				}
			}

			List<ChemistryInfo> list = new List<ChemistryInfo>();

			// For each matching row, liSplit first holds the quoted onmouseover arguments, then
			// one entry per cell: the sequence number for a cell with an onclick handler, the
			// trimmed text otherwise. The fixed indexes below address that combined list, so a
			// change in the number of quoted arguments shifts them all.
			foreach(Match match in trRegex.Matches(response))
			{
				Match attr = onMouseOverRegex.Match(match.Groups["attributes"].Value);
				if (attr.Success)
				{
					string listString = attr.Groups["value"].Value;
					List<string> liSplit = new List<string>();
				
					foreach(Match lsSplit in regSepRegex.Matches(listString))
					{
						string split = lsSplit.Groups["value"].Value;
						liSplit.Add(split);
					}
					if (listString.ToLower().IndexOf("abrepopupinsumo") > -1)
					{
						string content = match.Groups["content"].Value;
						
						foreach(Match td in tdRegex.Matches(content))
						{
							string tdContent = td.Groups["content"].Value;
							Match onClick = onClickRegex.Match(tdContent);
							if (onClick.Success)
							{
								string clickValue = onClick.Groups["value"].Value;
								Match seqSep = hidSeqSepRegex.Match(clickValue);
								if (seqSep.Success)
								{
									string seqValue = seqSep.Groups["value"].Value;
									liSplit.Add(seqValue);
								}
							}
							else
							{
								liSplit.Add(tdContent.Trim());
							}
						}						
						
						// Index 5 must parse as a long and index 9 must exist; otherwise the
						// exception escapes to ExportInventoryProducts. Only the supplier name is
						// known here, so the SupplierInfo gets an empty CNPJ.
						ChemistryInfo info = new ChemistryInfo();
						info.Name = liSplit[CHEM_INSUME];
						info.Suppliers.Add(new SupplierInfo( liSplit[CHEM_SUPPLIER].ToString() , string.Empty));
						info.Dcb = liSplit[CHEM_DCB];
						info.ManufactureGroup = liSplit[4];
						info.Sequence = Convert.ToInt64(liSplit[5]);
						info.ParseLength(liSplit[9]);
						list.Add(info);
					}
				}
			}			
			return list.ToArray();
		}

		/// <summary>
		/// Uses the same page checks and row layout as RecoverInputChemistries, but for rows whose
		/// onmouseover mentions abrepopupmedicamento. ExportInventoryProducts removes this result
		/// before sending and compares against it afterwards.
		/// </summary>
		private MedicineInfo[] RecoverInputMedicines()
		{
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmEntradaInventario.asp");

			NameValueCollection nvc = new NameValueCollection();
			nvc["hidTipoDeConsulta"] = "todas";
			string response = Get(uri, nvc);

			if (response.ToLower().IndexOf("inventário não disponível para edição") != -1)
			{
				throw new WebAnvisaException("Crie um novo inventário no site do SNGPC (http://sngpc.anvisa.gov.br) antes de envia-lo para a ANVISA.");
			}

			if (response.ToLower().IndexOf("deseja cadastrar um novo inventário ou permanecer com o existente?") != -1)
			{
				ChoiceArgs args = new ChoiceArgs();
				if (OnOverwriteInventoryChoice != null)
				{
					OnOverwriteInventoryChoice(this, args);
				}
				if (!args.Yes)
				{
					throw new WebAnvisaException("Processo de envio do inventário cancelado pelo usuário.");
				}
			}

			List<MedicineInfo> list = new List<MedicineInfo>();

			foreach(Match match in trRegex.Matches(response))
			{
				Match attr = onMouseOverRegex.Match(match.Groups["attributes"].Value);
				if (attr.Success)
				{
					string listString = attr.Groups["value"].Value;
					List<string> liSplit = new List<string>();
				
					foreach(Match lsSplit in regSepRegex.Matches(listString))
					{
						string split = lsSplit.Groups["value"].Value;
						liSplit.Add(split);
					}
					if (listString.ToLower().IndexOf("abrepopupmedicamento") > -1)
					{
						string content = match.Groups["content"].Value;
						
						foreach(Match td in tdRegex.Matches(content))
						{
							string tdContent = td.Groups["content"].Value;
							Match onClick = onClickRegex.Match(tdContent);
							if (onClick.Success)
							{
								string clickValue = onClick.Groups["value"].Value;
								Match seqSep = hidSeqSepRegex.Match(clickValue);
								if (seqSep.Success)
								{
									string seqValue = seqSep.Groups["value"].Value;
									liSplit.Add(seqValue);
								}
							}
							else
							{
								liSplit.Add(tdContent.Trim());
							}
						}						
						
						// The quantity at index 9 must be an integer and the sequence at index 5 a
						// long. The name joins the product name and the presentation, e.g. "Name"
						// and "10 mg" give "Name 10 mg".
						MedicineInfo info = new MedicineInfo();
						info.Length = Convert.ToInt32(liSplit[9]);
						info.ManufactureGroup = liSplit[4];
						info.Manufacturer = liSplit[1];
						info.Name = liSplit[0].Trim() + " " + liSplit[2].Trim();
						info.RegisterMs = liSplit[6];
						info.Sequence = Convert.ToInt64(liSplit[5]);
						list.Add(info);
					}
				}
			}			
			return list.ToArray();
		}

		/// <summary>
		/// Keeps only characters for which Char.IsNumber is true, e.g. "12.345.678/0001-95" gives
		/// "12345678000195". This digits-only form is the key for CNPJ and registration comparisons
		/// throughout the class. A null input throws.
		/// </summary>
		public static string CleanDots(string input)
		{
			StringBuilder output = new StringBuilder();
			foreach(char c in input)
			{
				if (Char.IsNumber(c))
				{
					output.Append(c);
				}
			}
			return output.ToString();
		}

		/// <summary>
		/// Removes the first tag match repeatedly until none is left, e.g. "&lt;b&gt;x&lt;/b&gt;"
		/// becomes "x"; a lone '&lt;' with no later '&gt;' stays in the text.
		/// </summary>
		private string RemoveTags(string input)
		{
			string output = input;
			while(tagRegex.IsMatch(output))
			{
				Match m = tagRegex.Match(output);
				output = output.Remove(m.Index, m.Length);
			}
			return output;
		}

		/// <summary>
		/// Finds a medicine's name, maker, registration and active ingredient in the product
		/// database. It searches by the registration without its last four digits, follows each
		/// ver_detalhes link, and returns as soon as a details page shows the full registration. If
		/// no details page matches, it throws WebAnvisaException.
		/// </summary>
		public MedicineInfo GetMedicineInfo(string registerMS)
		{
			string cleanRegisterMS = CleanDots(registerMS);
			// Drops the last four digits, e.g. "1234567890123" searches for "123456789"; a
			// registration with fewer than four digits makes Substring throw.
			string registerMStmp = cleanRegisterMS.Substring(0, cleanRegisterMS.Length - 4);
			Uri uri = new Uri("http://www7.anvisa.gov.br/datavisa/Consulta_Produto/rconsulta_produto_internet.asp");

			NameValueCollection nvc = new NameValueCollection();
			nvc["CO_TIPO_PRODUTO"] = "1";
			nvc["area"] = "Medicamento";
			nvc["CNPJ"] = "";
			nvc["NO_EMPRESA"] = "";
			nvc["Processo"] = "";
			nvc["Produto"] = "";
			nvc["co_produto"] = "";
			nvc["Substancia"] = "";
			nvc["Registro"] = registerMStmp;
			nvc["Substancia"] = "";
			// The submit button's field name is written URL-encoded and decoded with ISO-8859-1
			// before use.
			nvc[HttpUtility.UrlDecode("%27submit1", Encoding.GetEncoding("iso-8859-1"))] = "Consultar";

			string response = Post(uri, nvc);
			foreach(Match tdMatch in tdRegex.Matches(response))
			{
				string tdContent = tdMatch.Groups["content"].Value;
				foreach(Match aMatch in aRegex.Matches(tdContent))
				{
					string attrs = aMatch.Groups["attributes"].Value;
					// The quoted arguments of a ver_detalhes link are read by position, 0 to 6,
					// into the details request; a link with fewer than seven non-empty arguments
					// throws ArgumentOutOfRangeException.
					if (attrs.ToLower().IndexOf("ver_detalhes") != -1)
					{
						List<string> sepList = new List<string>();
						foreach(Match sepMatch in regSepRegex.Matches(attrs))
						{
							string sep = sepMatch.Groups["value"].Value;
							sepList.Add(sep);
						}

						NameValueCollection postList = new NameValueCollection();
						postList["CO_PRODUTO"] = sepList[0];
						postList["NO_PRODUTO" ] = sepList[1];
						postList["NO_EMPRESA" ] = sepList[2];
						postList["NU_PROCESSO" ] = sepList[3];
						postList["NU_REGISTRO" ] = sepList[4];
						postList["NU_AUTORIZACAO" ] = sepList[5];
						postList["NU_CNPJ" ] = sepList[6];
						postList["CO_TIPO_PRODUTO" ] = "1";
						postList["Substancia" ] = "";
						postList["hdnpgAtual" ] = "1";
						postList["hdnmodo" ] = "";
						postList["PROCESSO" ] = "";
						postList["PRODUTO" ] = "";
						postList["MARCA" ] = "";
						postList["CATEGORIA" ] = "";
						postList["EMPRESA" ] = "";
						postList["REGISTRO" ] = sepList[4];
						postList["CNPJ" ] = "";
						postList["area" ] = "Medicamento";
						Uri uriDetails = new Uri("http://www7.anvisa.gov.br/datavisa/Consulta_Produto/rconsulta_produto_detalhe.asp");
						string detailsResponse = Post(uriDetails, postList);
						string strMedPresentation = null;
						string strMedName = null;
						string strMedEnter = null;
						string strChemName = null;
						string strMedRegMs = null;
						bool found = false;
						// Values collected from earlier rows persist while the rows are scanned,
						// so the name, maker and presentation seen before a matching registration
						// row are the ones returned.
						foreach(Match details_detailMatch in trRegex.Matches(detailsResponse))
						{
							string details_detailContent = details_detailMatch.Groups["content"].Value;
							Match details_detail_3tdMatch = tdtdtdRegex.Match(details_detailContent);
							if (details_detail_3tdMatch.Success)
							{
								strMedPresentation = HttpUtility.HtmlDecode(details_detail_3tdMatch.Groups["presentation"].Value).Trim('\t', '\n', '\r', ' ');
							}
							foreach(Match thtdMatch in thtdRegex.Matches(details_detailContent))
							{
								string thRaw = HttpUtility.HtmlDecode(thtdMatch.Groups["thcontent"].Value);
								string th = thRaw.Trim(':', '\t', '\n', '\r', ' ');
								string tdRaw = HttpUtility.HtmlDecode(thtdMatch.Groups["tdcontent"].Value);
								string td = tdRaw.Trim('\t', '\n', '\r', ' ');
								// Labels are compared after HTML decoding, trimming of colons and
								// whitespace, and lower-casing, so entity-encoded accents in the
								// page still equal these literals.
								switch(th.ToLower())
								{
									case "nome da empresa":
										strMedEnter = td;
										break;
									case "nome comercial":
										strMedName = td;
										break;
									case "princípio ativo":
										strChemName = td;
										break;
									case "registro":
										strMedRegMs = td;
										// Both sides are compared as digits only, so punctuation
										// in either registration does not matter.
										if (CleanDots(strMedRegMs) == CleanDots(registerMS))
										{
											found = true;
										}
										break;
									// The result is built only when a manufacturing-site row
									// follows a matching registration row.
									case "local de fabricação":
										if (found)
										{
											MedicineInfo medInfo = new MedicineInfo();
											medInfo.Name = strMedName + " " + strMedPresentation;
											medInfo.Manufacturer = strMedEnter;
											medInfo.RegisterMs = CleanDots(strMedRegMs);
											medInfo.Chemistry = strChemName;
											return medInfo;
										}
										break;
								}
							}
						}
					}
				}
			}
			throw new WebAnvisaException(string.Format("Não foi encontrado nenhum medicamento com o registro '{0}' na ANVISA.", registerMS));
		}

		/// <summary>
		/// Worker for VerifyMedicines; state is {registration, cloned form fields}. Registrations
		/// not yet cached are looked up on the inventory search page. An empty strCodApres, or a
		/// registration not starting with "1", goes to mobjMedicineErrorList and raises OnWarning
		/// from this worker thread.
		/// </summary>
		private void GetInputMedicineInfoAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				string registerMS = (string)args[0];
				NameValueCollection inputList = (NameValueCollection)args[1];

				bool known;
				// The cache is keyed by the registration as given, not by its digits.
				lock(mobjMedicineInfos)
				{
					known = mobjMedicineInfos.ContainsKey(registerMS);
				}
				if (!known)
				{
					// Only registrations beginning with "1" are looked up; any other first
					// character is reported as not found without a request.
					if (registerMS.StartsWith("1"))
					{
						NameValueCollection invInfos = new NameValueCollection();
						string resultDetails = PostRecoverMedicineDetails(registerMS, inputList["hidCodInvent"]);
						MountQuery(resultDetails, invInfos);
						if (string.IsNullOrEmpty(invInfos["strCodApres"]))
						{
							// This lock covers the whole following if, so checking and adding to
							// the error list happen together, and the warning fires only the first
							// time a registration fails.
							lock(mobjMedicineErrorList)
							if (!mobjMedicineErrorList.Contains(CleanDots(registerMS)))
							{
								mobjMedicineErrorList.Add(CleanDots(registerMS));				
								WriteTrace(string.Format("Atenção: Registro MS não encontrado ({0})", registerMS));					
								if (OnWarning != null)
								{
									OnWarning(string.Format("Registro MS não encontrado ({0})", registerMS), string.Format("O Registro MS '{0}' não foi encontrado nos registros da ANVISA. Verifique se o registro MS está cadastrado corretamente.", registerMS));
								}
							}
						}
						else
						{
							lock(mobjMedicineInfos)
							{
								mobjMedicineInfos[registerMS] = invInfos;
							}
						}
					}
					else
					{
						// In this branch the warning fires on every occurrence, while the error
						// list still receives each registration once.
						lock(mobjMedicineErrorList)
						{
							WriteTrace(string.Format("Atenção: Registro MS não encontrado ({0})", registerMS));					
							if (OnWarning != null)
							{
								OnWarning(string.Format("Registro MS não encontrado ({0})", registerMS), string.Format("O Registro MS '{0}' não foi encontrado nos registros da ANVISA. Verifique se o registro MS está cadastrado corretamente.", registerMS));
							}
							if (!mobjMedicineErrorList.Contains(CleanDots(registerMS)))
							{
								mobjMedicineErrorList.Add(CleanDots(registerMS));
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}
		
		/// <summary>
		/// Fills mobjMedicineInfos by looking each medicine up on worker threads, a few at a time,
		/// and waits for all of them. After the last worker ends it rethrows the stored worker
		/// exception, if any. A registration that is simply not found is not an exception; it goes
		/// to mobjMedicineErrorList.
		/// </summary>
		private void VerifyMedicines(MedicineInfo[] medicines, NameValueCollection inventoryInputs)
		{						
			try
			{
				lock(this)
				{
					asyncException = null;
					mobjMedicineInfos.Clear();
					// dispara os eventos em threads diferentes
					foreach(MedicineInfo medicineInfo in medicines)
					{
						// Controlando as threads 
						while(downloadCounter > 5)
						{
							// Dispatch pauses while more than five lookups are outstanding; the
							// literal 5 here equals CONNECTION_COUNT.
							downloadEvent.WaitOne();
						}
						if (asyncException != null)
						{
							break;
						}
						// The counter is raised before queuing so the final wait cannot see zero
						// before this worker has started.
						Interlocked.Increment(ref downloadCounter);
						// Each worker gets its own copy of the form fields because the post
						// methods write into the collection.
						NameValueCollection myCollection = CloneCollection(inventoryInputs);
						ThreadPool.QueueUserWorkItem(new WaitCallback(GetInputMedicineInfoAsync) ,  new object[] {medicineInfo.RegisterMs , myCollection});					
					}
			
					// controlando a última thread
					while(downloadCounter > 0)
					{
						// Waits for every queued worker, including those started before a failure
						// stopped dispatch.
						downloadEvent.WaitOne();
					}
					if (asyncException != null)
					{
						throw asyncException;
					}
				}

			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Copies each key with its combined value; a key holding several values becomes one
		/// comma-separated value in the copy.
		/// </summary>
		private NameValueCollection CloneCollection(NameValueCollection input)
		{
			NameValueCollection col = new NameValueCollection();
			foreach(string key in input.AllKeys)
			{
				col[key] = input[key];
			}
			return col;
		}

		/// <summary>
		/// Queues one SendChemistryAsync per chemistry with the same throttle, wait and rethrow
		/// cycle as VerifyMedicines; once a worker fails, the remaining chemistries are not queued.
		/// </summary>
		private void SendChemistries(ChemistryInfo[] chemistries, NameValueCollection inventoryInputs)
		{
			lock(this)
			{
				asyncException = null;
				foreach(ChemistryInfo chem in chemistries)
				{
					// Controlando as threads 
					while(downloadCounter > CONNECTION_COUNT)
					{
						downloadEvent.WaitOne();
					}
					if (asyncException != null)
					{
						break;
					}
					NameValueCollection myCollection = CloneCollection(inventoryInputs);
					Interlocked.Increment(ref downloadCounter);
					ThreadPool.QueueUserWorkItem(new WaitCallback(SendChemistryAsync) ,  new object[] {chem , myCollection});						
				}
			
				// controlando a última thread
				while(downloadCounter > 0)
				{
					downloadEvent.WaitOne();
				}
				if (asyncException != null)
				{
					throw asyncException;
				}
			}
		}

		/// <summary>
		/// Queues one SendMedicineAsync per medicine. The worker skips medicines without cached
		/// lookup data, and ExportInventoryProducts calls this repeatedly until the server lists
		/// every medicine.
		/// </summary>
		private void SendMedicines(MedicineInfo[] medicines, NameValueCollection inventoryInputs)
		{ 
			lock(this)
			{
				asyncException = null;
				foreach(MedicineInfo medicine in medicines)
				{
					// Controlando as threads 
					while(downloadCounter > CONNECTION_COUNT)
					{
						downloadEvent.WaitOne();
					}
					if (asyncException != null)
					{
						break;
					}
					NameValueCollection myCollection = CloneCollection(inventoryInputs);
					Interlocked.Increment(ref downloadCounter);
					ThreadPool.QueueUserWorkItem(new WaitCallback(SendMedicineAsync) ,  new object[] {medicine , myCollection});					
				}
			
				// controlando a última thread
				while(downloadCounter > 0)
				{
					downloadEvent.WaitOne();
				}
				if (asyncException != null)
				{
					throw asyncException;
				}
			}
		}
		
		/// <summary>
		/// Queues one RemoveChemistryAsync per entered chemistry line; the lines come from
		/// RecoverInputChemistries, so each carries the sequence number the delete post needs.
		/// </summary>
		private void RemoveChemistries(ChemistryInfo[] chemistries, NameValueCollection inventoryInputs)
		{
			lock(this)
			{
				asyncException = null;
				foreach(ChemistryInfo chem in chemistries)
				{
					// Controlando as threads 
					while(downloadCounter > CONNECTION_COUNT)
					{
						downloadEvent.WaitOne();
					}
					if (asyncException != null)
					{
						break;
					}
					NameValueCollection myCollection = CloneCollection(inventoryInputs);
					Interlocked.Increment(ref downloadCounter);
					ThreadPool.QueueUserWorkItem(new WaitCallback(RemoveChemistryAsync) ,  new object[] {chem , myCollection});						
				}
			
				// controlando a última thread
				while(downloadCounter > 0)
				{
					downloadEvent.WaitOne();
				}
				if (asyncException != null)
				{
					throw asyncException;
				}
			}
		}
		
		/// <summary>
		/// Runs the same cycle for medicine lines from RecoverInputMedicines.
		/// </summary>
		private void RemoveMedicines(MedicineInfo[] medicines, NameValueCollection inventoryInputs)
		{
			lock(this)
			{
				asyncException = null;
				foreach(MedicineInfo medicine in medicines)
				{
					// Controlando as threads 
					while(downloadCounter > CONNECTION_COUNT)
					{
						downloadEvent.WaitOne();
					}
					if (asyncException != null)
					{
						break;
					}
					NameValueCollection myCollection = CloneCollection(inventoryInputs);
					Interlocked.Increment(ref downloadCounter);
					ThreadPool.QueueUserWorkItem(new WaitCallback(RemoveMedicineAsync) ,  new object[] {medicine , myCollection});						
				}
			
				// controlando a última thread
				while(downloadCounter > 0)
				{
					downloadEvent.WaitOne();
				}
				if (asyncException != null)
				{
					throw asyncException;
				}
			}
		}

		/// <summary>
		/// Worker that deletes one chemistry line: it blanks the medicine-tab fields, puts the
		/// line's sequence number in hidSequencia and posts EXCLUIR through PostRemove.
		/// </summary>
		private void RemoveChemistryAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				ChemistryInfo chemInfo = (ChemistryInfo)args[0];
				NameValueCollection inputInventory = (NameValueCollection)args[1];

				inputInventory["hidCodApres"] = "";
				inputInventory["ProdutoNao"] = "";
				inputInventory["noComercialPr"] = "";
				inputInventory["noEmpresa"] = "";
				inputInventory["strAprComer"] = "";
				inputInventory["noFormaFarm"] = "";
				inputInventory["txtRegProd"] = "";
				inputInventory["txtLote"] = "";
				inputInventory["txtQuantidade"] = "";
				inputInventory["hidSequencia"] = chemInfo.Sequence.ToString();

				PostRemove(inputInventory);
			}
			catch(Exception e)
			{
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}

		/// <summary>
		/// Worker that deletes one medicine line by its sequence number, using the same field set
		/// as RemoveChemistryAsync.
		/// </summary>
		private void RemoveMedicineAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				MedicineInfo medicineInfo = (MedicineInfo)args[0];
				NameValueCollection inputInventory = (NameValueCollection)args[1];

				inputInventory["hidCodApres"] = "";
				inputInventory["ProdutoNao"] = "";
				inputInventory["noComercialPr"] = "";
				inputInventory["noEmpresa"] = "";
				inputInventory["strAprComer"] = "";
				inputInventory["noFormaFarm"] = "";
				inputInventory["txtRegProd"] = "";
				inputInventory["txtLote"] = "";
				inputInventory["txtQuantidade"] = "";
				inputInventory["hidSequencia"] = medicineInfo.Sequence.ToString();								

				PostRemove(inputInventory);
			}
			catch(Exception e)
			{
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}

		/// <summary>
		/// Worker for SendMedicines: it copies the cached lookup fields (presentation code,
		/// product, company, form) into the cloned post and inserts the medicine. A registration
		/// missing from mobjMedicineInfos is skipped, and the finally block still releases the
		/// slot.
		/// </summary>
		private void SendMedicineAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				MedicineInfo medicineInfo = (MedicineInfo)args[0];
				NameValueCollection inputInventory = (NameValueCollection)args[1];
								
				if (!mobjMedicineInfos.ContainsKey(medicineInfo.RegisterMs))
				{
					return;
				}
				NameValueCollection invInfos = (NameValueCollection)mobjMedicineInfos[medicineInfo.RegisterMs];
				
				inputInventory["hidCodApres"] = invInfos["strCodApres"];
				inputInventory["ProdutoNao"] = invInfos["strTemProdu"];
				inputInventory["noComercialPr"] = invInfos["strNomProdu"];
				inputInventory["noEmpresa"] = invInfos["strNomEmpre"];
				inputInventory["strAprComer"] = invInfos["strAprComer"];
				inputInventory["noFormaFarm"] = invInfos["strForFarma"];
				// The lot goes into both txtRegProd and txtLote, upper-cased and trimmed.
				inputInventory["txtRegProd"] = medicineInfo.ManufactureGroup.ToUpper().Trim();
				inputInventory["txtLote"] = medicineInfo.ManufactureGroup.ToUpper().Trim();
				inputInventory["txtQuantidade"] = medicineInfo.Length.ToString();								
				PostInsertMedicine( inputInventory);
				WriteTrace(string.Format("Inserindo Med.: {0} Qtde.: {1} Lote: {2}.", invInfos["strNomProdu"], medicineInfo.Length  , medicineInfo.ManufactureGroup));
			}
			catch(System.Net.WebException)
			{
			}
			catch(Exception e)
			{
				// Post wraps its own failures in WebAnvisaException, so insert failures land here
				// and stop the batch. A WebException reaching this try is ignored by the handler
				// above, which leaves the medicine for the resend loop in ExportInventoryProducts.
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}

		/// <summary>
		/// Runs the medicine lookup on its own, against a freshly loaded entry form; null does
		/// nothing.
		/// </summary>
		public void VerifyAllMedicines(MedicineInfo[] medicineInfos)
		{
			if (medicineInfos != null)
			{
				NameValueCollection invInfos = GetInventoryInfo();
				VerifyMedicines(medicineInfos, invInfos); 	
			}			
		}

		/// <summary>
		/// Looks each distinct DCB up once, in order of first appearance, and caches the form of
		/// those the site confirms with strTemDcb "S". Others go to mobjChemistryErrorList and
		/// raise OnWarning on every call. Distinctness uses the exact string, while cache and error
		/// keys are lower-cased and trimmed.
		/// </summary>
		public void VerifyAllChemistries(ChemistryInfo[] chemistryInfos)
		{
			if (chemistryInfos != null)
			{
				List<string> dcbList = new List<string>();
				foreach(ChemistryInfo chemistryInfo in chemistryInfos)
				{
					if (!dcbList.Contains(chemistryInfo.Dcb))
					{
						dcbList.Add(chemistryInfo.Dcb);
					}					
				}

				{
					NameValueCollection invInfos = GetInventoryInfo();
					foreach(string dcb in dcbList)
					{
						NameValueCollection nvc = new NameValueCollection();
						string resultCheck = PostRecoverChemistryDetails(dcb, invInfos["hidCodInvent"]);
						MountQuery(resultCheck, nvc);
						// The response form must contain strTemDcb; if it is missing, the indexer
						// returns null and ToUpper throws.
						if (nvc["strTemDcb"].ToUpper().Trim() == "S")
						{
							mobjChemistryInfoByDcb[dcb.ToLower().Trim()] = nvc;
						}
						else
						{	
							if (!mobjChemistryErrorList.Contains(dcb.ToLower().Trim()))
							{
								mobjChemistryErrorList.Add(dcb.ToLower().Trim());
							}
							WriteTrace(string.Format("Atenção: DCB não encontrado ({0})", dcb));					
							if (OnWarning != null)
							{
								OnWarning(string.Format("DCB não encontrado ({0})", dcb), string.Format("O DCB '{0}' não foi encontrado nos registros da ANVISA. Verifique se o DCB está cadastrado corretamente.", dcb));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows the same pattern for the distinct supplier CNPJs. A strTemEmpre starting with
		/// "S" caches the company fields under the CNPJ digits; anything else records an error and
		/// warns.
		/// </summary>
		public void VerifyAllSuppliers(ChemistryInfo[] chemistryInfos)
		{
			if (chemistryInfos != null)
			{
				List<string> cnpjList = new List<string>();
				foreach(ChemistryInfo chemistryInfo in chemistryInfos)
				{
					if (!cnpjList.Contains(chemistryInfo.Cnpj))
					{
						cnpjList.Add(chemistryInfo.Cnpj);
					}					
				}
				{
					NameValueCollection invInfos = GetInventoryInfo();
					foreach(string cnpj in cnpjList)
					{
						NameValueCollection nvc = PostRecoverEnterprise(cnpj, invInfos["hidCodInvent"]);
						if (nvc["strTemEmpre"].ToUpper().Trim().StartsWith("S"))
						{
							mobjSupplierInfoByCnpj[CleanDots(cnpj)]  = nvc ;
						}
						else
						{
							if (!mobjSupplierErrorList.Contains(cnpj.ToLower().Trim()))
							{
								mobjSupplierErrorList.Add(cnpj.ToLower().Trim());
							}
							WriteTrace(string.Format("Atenção: A empresa com o CNPJ '{0}' não está cadastrada na ANVISA.", cnpj)); 										
							if (OnWarning != null)
							{
								OnWarning(string.Format("A empresa com o CNPJ '{0}' não está cadastrada na ANVISA.", cnpj), string.Format("A empresa com o CNPJ '{0}' não está cadastrada na ANVISA. Verifique se o CNPJ desta empresa está cadastrado corretamente.", cnpj));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs the full export. It verifies DCBs, suppliers and medicines, and throws
		/// WebAnvisaException if any error list is non-empty. Otherwise it clears the server
		/// inventory and sends the given items, reusing the form fields loaded here for every post.
		/// </summary>
		public void ExportInventoryProducts(ChemistryInfo[] chemistryInfos, MedicineInfo[] medicineInfos)
		{
			NameValueCollection invInfos = GetInventoryInfo();

			if (chemistryInfos != null)
			{
				WriteTrace("Iniciando verificação de insumos...");
				VerifyAllChemistries(chemistryInfos);
				WriteTrace("Processo de verificação de insumos concluído.");

				WriteTrace("Iniciando verificação de fornecedores...");
				VerifyAllSuppliers(chemistryInfos);
				WriteTrace("Processo de verificação de forncedores concluído.");
			}
			
			if (medicineInfos != null)
			{
				WriteTrace("Iniciando verificação de medicamentos...");
				VerifyMedicines(medicineInfos, invInfos);
				WriteTrace("Processo de verificação de medicamentos concluída.");
			}
      
			// Verification errors only stop the export here, after all three checks have run, so
			// every problem is warned about in one run.
			if (mobjMedicineErrorList.Count > 0 || mobjChemistryErrorList.Count > 0 || mobjSupplierErrorList.Count > 0)
			{
				throw new WebAnvisaException("Foram encontradas inconsistências no seu inventário.\r\nResolva as inconsistências e tente enviar o inventário novamente.");
			}

			if (chemistryInfos != null)
			{
				// Keeps deleting until a fresh listing shows no chemistry lines, so lines still
				// present after one pass are deleted again; the given chemistries are then sent in
				// one batch.
				for(ChemistryInfo[] medInfos = RecoverInputChemistries(); medInfos.Length > 0; medInfos = RecoverInputChemistries())
				{
					RemoveChemistries(medInfos, invInfos);
				}

				// envia os insumos cadastrados
				SendChemistries(chemistryInfos , invInfos);
			}						

			if (medicineInfos != null)
			{
				// copyMedicines holds the medicines not yet confirmed on the server.
				List<MedicineInfo> copyMedicines = new List<MedicineInfo>(medicineInfos);
				WriteTrace("Iniciando inserção de medicamentos...");
				MedicineInfo[] medInfos = RecoverInputMedicines();
				// The do-while always makes at least one removal pass, which queues nothing when
				// the first listing is empty, and repeats until a listing comes back empty.
				do
				{
					RemoveMedicines(medInfos, invInfos);
					medInfos = RecoverInputMedicines();
				}
				while(medInfos.Length > 0);

				// Each round sends, re-reads and keeps the missing ones: it resends only medicines
				// that no listed line matches by IsSimilarSimple and whose registration is not in
				// the error list. The loop ends only when every remaining medicine is found or
				// counted as an error. For example, sending A, B and C where only B is missing
				// afterwards resends just B.
				while(copyMedicines.Count > 0)
				{
					SendMedicines(copyMedicines.ToArray() , invInfos);
		
					MedicineInfo[] requestMedicines = RecoverInputMedicines();
					List<MedicineInfo> newList = new List<MedicineInfo>();

					while(copyMedicines.Count > 0)
					{
						bool found = false;
						foreach(MedicineInfo medInfo in requestMedicines)
						{
							if (copyMedicines[0].IsSimilarSimple(medInfo))
							{
								found = true;
								break;
							}
						}
						if (mobjMedicineErrorList.Contains(CleanDots(copyMedicines[0].RegisterMs)))
						{
							found = true;
						}
						if (!found)
						{
							newList.Add(copyMedicines[0]);
						}
						copyMedicines.RemoveAt(0);
					}
					copyMedicines = newList;
				}
			}
		}
		#endregion

		#region Find CNPJ
		/// <summary>
		/// Searches the company registry by corporate name and returns, in page order, the CNPJ
		/// part of every option in the lempresas select; an empty result means no company was
		/// listed.
		/// </summary>
		public string[] FindCnpj(string corpsName)
		{
			NameValueCollection logonPost = new NameValueCollection();
			logonPost["ATB"] = "R";
			logonPost["NO_RAZAO_SOCIAL"] = corpsName;
			logonPost["button1"] = "Pesquisar";
			logonPost["AREA"] = string.Empty;
			string response = Post(new Uri("http://www7.anvisa.gov.br/datavisa/seleciona_Empresa.asp"), logonPost);

			List<string> cnpjList = new List<string>();
			foreach(Match selectMatch in selectRegex.Matches(response))
			{
				string selectAttributes = selectMatch.Groups["attributes"].Value;
				Match nameMatch = nameRegex.Match(selectAttributes);
				if (nameMatch.Success)
				{
					string nameValue = nameMatch.Groups["value"].Value;
					if (nameValue.ToLower() == "lempresas")
					{						
						string selectContent = selectMatch.Groups["content"].Value;
						foreach(Match optionMatch in optionRegex.Matches(selectContent))
						{
							string optionAttributes = optionMatch.Groups["attributes"].Value;							
							string optionValue = valueRegex.Match(optionAttributes).Groups["value"].Value;
							// Option values carry the CNPJ before a '#'; a value without '#' adds
							// an empty string.
							string cnpjValue = cnpjRegex.Match(optionValue).Groups["value"].Value;
							cnpjList.Add(cnpjValue);
						}						
					}
				}
			}
			return cnpjList.ToArray();
		}

		#region HTML Parse
		/// <summary>
		/// Worker for one chemistry row; state is {row inner HTML, row list, optional progress
		/// control, optional lot filter}. Cells without a link are appended to the row list. Each
		/// visualizaloteinsumo link opens the lot selector, and every allowed lot's page yields one
		/// ChemistryInfo with a positive quantity, the unit from the row's quantity text and
		/// suppliers resolved through FindCnpj.
		/// </summary>
		private void GetChemistryInformationAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				string tdContent = (string)args[0];				
				List<string> infoList = (List<string>)args[1];
				List<string> manGroupList = new List<string>();
				IProgressControl progressControl = null;

				// The trailing arguments are optional; without a lot filter every lot is read.
				if (args.Length > 2)
				{
					progressControl = (IProgressControl)args[2];
				}

				if (args.Length > 3)
				{
					manGroupList = (List<string>)args[3];
				}

				foreach(Match start in tdRegex.Matches(tdContent))
				{
					string innerContent = start.Groups["content"].Value;
					Match innerResult = aRegex.Match(innerContent);
					if (innerResult.Success)
					{
						Match onClickMatch = onClickRegex.Match(innerResult.Groups["attributes"].Value);
						if (onClickMatch.Success)
						{
							string onClickValue = onClickMatch.Groups["value"].Value;
							
							#region Attributes
							if (onClickValue.ToLower().IndexOf("visualizaloteinsumo") > -1)
							{				
								List<string> onClickParams = new List<string>();
								foreach(Match regSepMatch in regSepRegex.Matches(onClickValue))
								{
									string value = regSepMatch.Groups["value"].Value;
									onClickParams.Add(value);
								}
								NameValueCollection collection = new NameValueCollection();
								// The link's quoted arguments are read as inventory code,
								// substance id and input type, in that order.
								string codInv = onClickParams[0];
								string substInsumAntiga = onClickParams[1];
								string tpInsumo = onClickParams[2];
			
								collection["tpVisualizacao"] = "I";
								collection["ID_SUBSTANCIA_INSUMO"] = substInsumAntiga;
								collection["CO_INVENTARIO"] = codInv;
								collection["TP_INSUMO"] = tpInsumo;
								// Checking asyncException before each request lets a failure in
								// another worker stop this one early.
								if (asyncException != null)
								{
									throw asyncException;
								}
								string response = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"), collection);

								#region Options
								Match selectMatch = selectRegex.Match(response);
								if (selectMatch.Success)
								{									
									foreach(Match matchOption in optionRegex.Matches(selectMatch.Groups["content"].Value))
									{
										string optionValue = valueRegex.Match(matchOption.Groups["attributes"].Value).Groups["value"].Value;
										if (optionValue != string.Empty)
										{							
											// An empty filter admits every lot; otherwise only
											// lots listed in it are read.
											if (manGroupList.Count <= 0 || manGroupList.Contains(optionValue))
											{
												collection["CO_APRESENTACAO_PRODUTO"] = string.Empty;
												collection["NU_LOTE"] = optionValue;
												if (asyncException != null)
												{
													throw asyncException;
												}
												response = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"), collection);								
												// index stays -1 until the cell holding the
												// current-stock label sets it to 0, then grows by
												// one per cell. The label cell ends at 1, the next
												// cell at 2, and the cell after the label's
												// neighbour, seen with index 2, is the one read.
												int index = -1;
												foreach(Match tdMatch in tdRegex.Matches(response))
												{
													string content = tdMatch.Groups["content"].Value;
													if (content.ToLower().IndexOf("quantidade estoque atual") != -1)
													{
														index = 0;
													}
													if (index == 2)
													{
														ChemistryInfo info = new ChemistryInfo();
														info.Name = HttpUtility.HtmlDecode(infoList[CHEM_INSUME]);
														info.Dcb = HttpUtility.HtmlDecode(infoList[CHEM_DCB]);
														// Convert.ToDecimal uses the current culture, so the
														// decimal separator in the cell has to match it.
														info.Length = Convert.ToDecimal(content);
														// Supplier names are comma-separated. Each trimmed,
														// non-empty name is searched once per instance, and
														// the lock is held across FindCnpj so two workers
														// never search the same name.
														foreach(string cnpj in infoList[CHEM_SUPPLIER].Split(','))
														{
															string cnpj2 = cnpj.Trim();
															if (!string.IsNullOrEmpty(cnpj2))
															{
																string[] cnpjSet = null;
																lock(mobjSupplierCnpjSet)
																{
																	if (!mobjSupplierCnpjSet.ContainsKey(cnpj2))
																	{
																		cnpjSet = FindCnpj(cnpj2);
																		mobjSupplierCnpjSet[cnpj2] = cnpjSet;
																	}
																	cnpjSet = mobjSupplierCnpjSet[cnpj2];
																}
																if (cnpjSet.Length > 0)
																{
																	foreach(string supp in cnpjSet)
																	{
																		bool has = false;
																		// Each CNPJ found is added once, paired with the
																		// supplier name it came from.
																		foreach(SupplierInfo supInfo in info.Suppliers)
																		{
																			if (supInfo.Cnpj == supp)
																			{
																				has = true;
																				break;
																			}
																		}
																		if (!has)
																		{
																			info.Suppliers.Add(new SupplierInfo(cnpj2 , supp));
																		}
																	}
																}
															}						
														}
														info.ManufactureGroup = optionValue;
														// The unit comes from the quantity text's suffix
														// (ml, mg or u); any other suffix leaves MeasureType
														// at its default.
														if (infoList[CHEM_LEN].ToLower().EndsWith("ml"))
														{
															info.MeasureType = ChemistryMeasureType.Mililitro;
														}
														else if (infoList[CHEM_LEN].ToLower().EndsWith("mg"))
														{
															info.MeasureType = ChemistryMeasureType.Miligrama;
														}
														else if (infoList[CHEM_LEN].ToLower().EndsWith("u"))
														{
															info.MeasureType = ChemistryMeasureType.Unidade;
														}
														// Lots with zero or negative stock are left out of
														// the result.
														if (info.Length > 0)
														{
															WriteTrace(string.Format("Insumo: {0} DCB: {1} Lote: {2} Quantidade: {3}" , info.Name , info.Dcb , info.ManufactureGroup , info.Length));
															#region Insert
															lock(chemistryList)
															{
																chemistryList.Add(info);
															}
															#endregion
														}
													}
													if (index != -1)
													{
														index++;
													}
												}
											}
										}
									}
								}
								#endregion

								// Progress advances once per lot link, however many lots are read.
								if (progressControl != null)
								{
									((CustomProgressControl)progressControl).Progress += 1;
								}
							}
							#endregion
						}
					}
					else
					{
						// Plain cells extend the row list after the quoted onmouseover arguments.
						infoList.Add(innerContent);
					}
				}
			}
			catch(Exception e)
			{
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}

		/// <summary>
		/// Worker for one medicine row, like GetChemistryInformationAsync but for
		/// visualizaloteproduto links. State is {row inner HTML, row list, optional progress
		/// control, optional extra-lookup flag that is true when absent, optional lot filter}. Each
		/// allowed lot becomes one MedicineInfo, whatever its quantity.
		/// </summary>
		private void GetMedicineInformationAsync(object state)
		{
			try
			{		
				object[] args = (object[])state;
				string tdContent = (string)args[0];				
				List<string> infoList = (List<string>)args[1];
				bool doExtraMedicine = true;
				List<string> manGroupList = new List<string>();
				IProgressControl progressControl = null;

				if (args.Length > 2)
				{
					progressControl = (IProgressControl)args[2];
				}

				if (args.Length > 3)
				{
					doExtraMedicine = (bool)args[3];
				}

				if (args.Length > 4)
				{
					manGroupList = (List<string>)args[4];
				}
				
				foreach(Match start in tdRegex.Matches(tdContent))
				{
					string innerContent = start.Groups["content"].Value;
					Match innerMatch = aRegex.Match(innerContent);
					if (innerMatch.Success)
					{
						Match onClickMatch = onClickRegex.Match(innerMatch.Groups["attributes"].Value);
						if (onClickMatch.Success)
						{
							string onClickValue = onClickMatch.Groups["value"].Value;
							if (onClickValue.ToLower().IndexOf("visualizaloteproduto") > -1)
							{				
								List<string> onClickParams = new List<string>();
								foreach(Match regSepMatch in regSepRegex.Matches(onClickValue))
								{
									string value = regSepMatch.Groups["value"].Value;
									onClickParams.Add(value);
								}
								NameValueCollection collection = new NameValueCollection();
								// The link's first two quoted arguments are the inventory code and
								// the product presentation code.
								string codInv = onClickParams[0];
								string  codApresProduto = onClickParams[1];
			
								collection["tpVisualizacao"] = "P";
								collection["CO_APRESENTACAO_PRODUTO"] = codApresProduto;
								collection["CO_INVENTARIO"] = codInv; 
								if (asyncException != null)
								{
									throw asyncException;
								}
								string response = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"), collection);

								#region Options
								Match selectMatch = selectRegex.Match(response);
								if (selectMatch.Success)
								{
									foreach(Match matchOption in optionRegex.Matches(selectMatch.Groups["content"].Value))
									{
										string optionValue = valueRegex.Match(matchOption.Groups["attributes"].Value).Groups["value"].Value;
										if (optionValue != string.Empty)
										{							
											if (manGroupList.Count <= 0 || manGroupList.Contains(optionValue))
											{
												collection["ID_SUBSTANCIA_INSUMO"] = string.Empty;
												collection["NU_LOTE"] = optionValue;
												if (asyncException != null)
												{
													throw asyncException;
												}
												response = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmVisualizaLote.asp"), collection);

												// Countdown version of the chemistry cell search.
												// The label cell sets 3 and is decremented to 2 at
												// once, the next cell makes it 1, and the one after
												// makes 0 and is read. index then returns to -1, so
												// one quantity is taken per label.
												int index = -1;
												foreach(Match tdMatch in tdRegex.Matches(response))
												{
													string content = tdMatch.Groups["content"].Value;
													if (content.ToLower().IndexOf("quantidade estoque atual") != -1)
													{
														index = 3;
													}
													if (index > 0)
													{
														index--;
													}
													if (index == 0)
													{
														index = -1;
														#region Insert
														MedicineInfo info = new MedicineInfo();

														info.Name = HttpUtility.HtmlDecode(infoList[MED_NAME] + " " + infoList[MED_PRESENTATION]);
														info.Manufacturer = HttpUtility.HtmlDecode(infoList[MED_MANUFACTURER]);
														info.RegisterMs = HttpUtility.HtmlDecode(infoList[MED_REG_MS]);
														info.ManufactureGroup = optionValue;
														// Convert.ToInt32 requires a whole number; a
														// fractional or empty cell throws and ends this
														// worker with asyncException set.
														info.Length = Convert.ToInt32(content);
						
														info.Chemistry = string.Empty;
														// When the flag is on, the active ingredient comes
														// from GetMedicineInfo; any failure there leaves
														// Chemistry empty and is not reported.
														if (doExtraMedicine)
														{
															try
															{
																MedicineInfo extraInfo = GetMedicineInfo(info.RegisterMs);
																info.Chemistry = extraInfo.Chemistry;
															}
															catch
															{
															}
														}

														WriteTrace(string.Format("Med.: {0} Reg. MS: {1} Lote: {2}" , info.Name , info.RegisterMs , info.ManufactureGroup));																					
														lock(medicineList)
														{
															medicineList.Add(info);
														}
														#endregion
													}
												}
											}
										}
									}
								}
								#endregion								
								if (progressControl != null)
								{
									((CustomProgressControl)progressControl).Progress += 1;
								}
							}
						}
					}
				}
			}
			catch(Exception e)
			{
				asyncException = e;
			}
			finally
			{
				Interlocked.Decrement(ref downloadCounter);
				downloadEvent.Set();
			}
		}
		#endregion
		#endregion
		#region Import

		/// <summary>
		/// Reads back only the medicines and chemistries named in regMsList and dcbList, restricted
		/// to the given lots. It scans the inventory page for its date and counts the matching rows
		/// for the progress bar. It then queues one worker per matching row and returns what they
		/// collected once all finish.
		/// </summary>
		public void ImportInventoryForValidation(List<string> medicineManGroupList, List<string> chemistryManGroupList, List<string> regMsList, List<string> dcbList ,out DateTime dtInventoryDate, out ChemistryInfo[] chemistryInfos, out MedicineInfo[] medicineInfos)
		{
			lock(this)
			{
				asyncException = null;
				medicineList.Clear();
				chemistryList.Clear();

				string responseContentInventario = PostRecoverInventoryInfo();
				// The inventory date starts as today and is replaced by any date the page shows.
				dtInventoryDate = DateTime.Now.Date;
				foreach(Match m in tdRegex.Matches(responseContentInventario))
				{
					string content = m.Groups["content"].Value;
					content = HttpUtility.HtmlDecode(content).Trim();

					// The last ten characters of the confirmation cell are parsed as the date. If
					// that fails, including for a cell shorter than ten characters,
					// WebAnvisaException reports the inventory as unconfirmed. A later last-period
					// cell still overrides this date.
					if (content.ToLower().IndexOf("confirmação do inventário") != -1)
					{
						try
						{	
							string strDate = content.Substring(content.Length - "00/00/0000".Length);
							dtInventoryDate = DateTime.Parse(strDate);
							continue;
						}
						catch
						{
							throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
						}
					}
					else if (content.ToLower().IndexOf("último período informado") != -1)
					{
						try
						{	
							// The last-period date wins and ends the scan; if it cannot be parsed,
							// the scan ends silently and keeps the earlier value.
							string strDate = content.Substring(content.Length - "00/00/0000".Length);
							DateTime date = DateTime.Parse(strDate);
							dtInventoryDate = date;
							break;
						}
						catch
						{
							break;
						}
					}
				}
					
				// This first pass uses the same row tests as the dispatch pass below, so the
				// progress maximum equals the number of workers queued.
				int numChem = 0;
				int numMedicine = 0;
				MatchCollection mc = trRegex.Matches(responseContentInventario);
				foreach(Match trMatch in mc)
				{
					Match attr = onMouseOverRegex.Match(trMatch.Groups["attributes"].Value);
					if (attr.Success)
					{
						string value = attr.Groups["value"].Value;
						List<string> list = new List<string>();

						foreach(Match item in regSepRegex.Matches(value))
						{
							string split = item.Groups["value"].Value;
							list.Add(split);
						}

						if (value.ToLower().IndexOf("abrepopupinsumo") > -1)
						{
							string tdContent = trMatch.Groups["content"].Value;
							Match td = tdRegex.Match(tdContent);
							if (td.Success)
							{
								string dcbName = td.Groups["content"].Value;
								// Chemistry rows are matched by the raw HTML of their first cell,
								// compared exactly with the dcbList entries.
								if (dcbList.Contains(dcbName))
								{
									numChem++;
								}
							}
						}
						else if (value.ToLower().IndexOf("abrepopupmedicamento") > -1)
						{
							// Medicine rows are matched by their fourth quoted onmouseover
							// argument; a row with fewer arguments throws
							// ArgumentOutOfRangeException.
							if (regMsList.Contains(list[3]))
							{
								numMedicine++;
							}
						}
					}
				}

				// The controller, when present, receives the control before dispatch, and the
				// finally block terminates it even if a worker fails.
				CustomProgressControl ctrl = new CustomProgressControl();
				ctrl.MaxProgress = numMedicine + numChem;
				if (mobjImportInventoryController != null)
				{
					mobjImportInventoryController.InitiateControl(ctrl);
				}
				try
				{
					foreach(Match trMatch in mc)
					{
						Match attr = onMouseOverRegex.Match(trMatch.Groups["attributes"].Value);
						if (attr.Success)
						{
							string value = attr.Groups["value"].Value;
							List<string> list = new List<string>();

							foreach(Match item in regSepRegex.Matches(value))
							{
								string split = item.Groups["value"].Value;
								list.Add(split);
							}

							if (value.ToLower().IndexOf("abrepopupinsumo") > -1)
							{
								string tdContent = trMatch.Groups["content"].Value;
								while(downloadCounter > CONNECTION_COUNT)
								{
									downloadEvent.WaitOne();
								}
								if (asyncException != null)
								{
									break;
								}
								Match td = tdRegex.Match(tdContent);
								if (td.Success)
								{
									string dcbName = td.Groups["content"].Value;
									if (dcbList.Contains(dcbName))
									{
										Interlocked.Increment(ref downloadCounter);
										// Each row gets its own list object, so workers appending
										// cell texts never share one.
										ThreadPool.QueueUserWorkItem(new WaitCallback(GetChemistryInformationAsync), new object[] {tdContent, list, ctrl, chemistryManGroupList});
									}
								}
							}
							else if (value.ToLower().IndexOf("abrepopupmedicamento") > -1)
							{
								string tdContent = trMatch.Groups["content"].Value;
								while(downloadCounter > CONNECTION_COUNT)
								{
									downloadEvent.WaitOne();
								}
								if (asyncException != null)
								{
									break;
								}
								// Medicines are queued with the extra lookup switched off, so
								// Chemistry stays empty in this import.
								if (regMsList.Contains(list[3]))
								{
									Interlocked.Increment(ref downloadCounter);
									ThreadPool.QueueUserWorkItem(new WaitCallback(GetMedicineInformationAsync), new object[] {tdContent, list, ctrl, false, medicineManGroupList});
								}
							}
							else
							{
								// A row with an onmouseover handler that names neither popup is
								// treated as an unexpected page layout and ends the import.
								throw new WebAnvisaException("Formatação inválida.\nPor favor, entre em contato com o suporte.");
							}
                        
						}
					}

					// Waits for all dispatched workers even after a failure, then rethrows the
					// stored exception.
					while(downloadCounter > 0)
					{
						downloadEvent.WaitOne();
					}

					if (asyncException != null)
					{
						throw asyncException;
					}
				}
				finally
				{
					if (mobjImportInventoryController != null)
					{
						mobjImportInventoryController.TerminateControl(ctrl);
					}
				}
				// The result arrays are snapshots taken after every worker has finished.
				chemistryInfos = chemistryList.ToArray();
				medicineInfos = medicineList.ToArray();
			}
		}
                        
		/// <summary>
		/// Returns the last date shown on the inventory page, using the same cell rules as the
		/// Import methods, or DateTime.MinValue when the page shows neither date; an unparsable
		/// confirmation date throws.
		/// </summary>
		public DateTime GetLastValidMovimentationDate()
		{
			string responseContentInventario = PostRecoverInventoryInfo();
			DateTime dtInventoryDate = DateTime.MinValue;
			
			foreach(Match m in tdRegex.Matches(responseContentInventario))
			{
				string content = m.Groups["content"].Value;
				content = HttpUtility.HtmlDecode(content).Trim();
				if (content.ToLower().IndexOf("confirmação do inventário") != -1)
				{
					try
					{	
						string strDate = content.Substring(content.Length - "00/00/0000".Length);
						dtInventoryDate = DateTime.Parse(strDate);
						continue;
					}
					catch
					{
						throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
					}
				}
				else if (content.ToLower().IndexOf("último período informado") != -1)
				{
					try
					{	
						string strDate = content.Substring(content.Length - "00/00/0000".Length);
						DateTime date = DateTime.Parse(strDate);
						dtInventoryDate = date;
						break;
					}
					catch
					{
						break;
					}
				}
			}

			return dtInventoryDate;
		}

		/// <summary>
		/// Reads back every medicine and chemistry line of the inventory across all lots, with the
		/// active-ingredient lookup for each medicine lot; otherwise it follows
		/// ImportInventoryForValidation step by step.
		/// </summary>
		public void ImportInventoryProducts(out DateTime dtInventoryDate, out ChemistryInfo[] chemistryInfos, out MedicineInfo[] medicineInfos)
		{
			lock(this)
			{
				asyncException = null;
				medicineList.Clear();
				chemistryList.Clear();

				string responseContentInventario = PostRecoverInventoryInfo();
				dtInventoryDate = DateTime.Now.Date;
				foreach(Match m in tdRegex.Matches(responseContentInventario))
				{					
					string content = m.Groups["content"].Value;
					content = HttpUtility.HtmlDecode(content).Trim();

					if (content.ToLower().IndexOf("confirmação do inventário") != -1)
					{
						try
						{	
							string strDate = content.Substring(content.Length - "00/00/0000".Length);
							dtInventoryDate = DateTime.Parse(strDate);
							continue;
						}
						catch
						{
							throw new WebAnvisaException("Seu inventário ainda não foi confirmado na ANVISA.");
						}
					}
					else if (content.ToLower().IndexOf("último período informado") != -1)
					{
						try
						{	
							string strDate = content.Substring(content.Length - "00/00/0000".Length);
							DateTime date = DateTime.Parse(strDate);
							dtInventoryDate = date;
							break;
						}
						catch
						{
							break;
						}
					}
				}
        
				int numChem = 0;
				int numMedicine = 0;
				MatchCollection mc = trRegex.Matches(responseContentInventario);
				foreach(Match trMatch in mc)
				{
					Match attr = onMouseOverRegex.Match(trMatch.Groups["attributes"].Value);
					if (attr.Success)
					{
						string value = attr.Groups["value"].Value;

						// Here every chemistry and medicine row counts toward the progress
						// maximum.
						if (value.ToLower().IndexOf("abrepopupinsumo") > -1)
						{
							numChem ++;
						}
						else if (value.ToLower().IndexOf("abrepopupmedicamento") > -1)
						{
							numMedicine ++;
						}
					}
				}

				CustomProgressControl ctrl = new CustomProgressControl();
				ctrl.MaxProgress = numMedicine + numChem;
				if (mobjImportInventoryController != null)
				{
					mobjImportInventoryController.InitiateControl(ctrl);
				}
				try
				{
					foreach(Match trMatch in mc)
					{
						Match attr = onMouseOverRegex.Match(trMatch.Groups["attributes"].Value);
						if (attr.Success)
						{
							string value = attr.Groups["value"].Value;
							List<string> list = new List<string>();

							foreach(Match item in regSepRegex.Matches(value))
							{
								string split = item.Groups["value"].Value;
								list.Add(split);
							}

							if (value.ToLower().IndexOf("abrepopupinsumo") > -1)
							{
								string tdContent = trMatch.Groups["content"].Value;
								while(downloadCounter > CONNECTION_COUNT)
								{
									downloadEvent.WaitOne();
								}
								if (asyncException != null)
								{
									break;
								}
								Interlocked.Increment(ref downloadCounter);
								// Only three arguments are passed, so the worker reads all lots,
								// and for medicines it also does the extra lookup.
								ThreadPool.QueueUserWorkItem(new WaitCallback(GetChemistryInformationAsync), new object[] {tdContent, list, ctrl});
							}
							else if (value.ToLower().IndexOf("abrepopupmedicamento") > -1)
							{
								string tdContent = trMatch.Groups["content"].Value;
								while(downloadCounter > CONNECTION_COUNT)
								{
									downloadEvent.WaitOne();
								}
								if (asyncException != null)
								{
									break;
								}
								Interlocked.Increment(ref downloadCounter);
								ThreadPool.QueueUserWorkItem(new WaitCallback(GetMedicineInformationAsync), new object[] {tdContent, list, ctrl});
							}
							else
							{
								throw new WebAnvisaException("Formatação inválida.\nPor favor, entre em contato com o suporte.");
							}
						}
					}

					while(downloadCounter > 0)
					{
						downloadEvent.WaitOne();
					}

					if (asyncException != null)
					{
						throw asyncException;
					}
				}
				finally
				{
					if (mobjImportInventoryController != null)
					{
						mobjImportInventoryController.TerminateControl(ctrl);
					}
				}
				chemistryInfos = chemistryList.ToArray();
				medicineInfos = medicineList.ToArray();
			}
		}
		#endregion

		#region MessageValid

		/// <summary>
		/// One submission receipt: its hash, the validation and acceptance flags, the validation
		/// error text, four dates and the XML fetched from the hash link. Unset dates stay at
		/// DateTime.MinValue and the flags at false.
		/// </summary>
		public class MessageValidation
		{
			private string mstrHash;
			private string mstrErrors;
			private bool mblnHasValidated;
			private bool mblnHasAccepted;
			private DateTime mdtValidationDate;
			private DateTime mdtSendDate;
			private DateTime mdtStartDate;
			private DateTime mdtEndDate;
			private string mstrXmlContent;

			public MessageValidation()
			{
				mstrHash = string.Empty;
				mstrErrors = string.Empty;
				mdtValidationDate = DateTime.MinValue.Date;
				mdtSendDate = DateTime.MinValue;
				mdtStartDate = DateTime.MinValue;
				mdtEndDate = DateTime.MinValue;
				mstrXmlContent = string.Empty;
			}

			public string XmlContent
			{
				get
				{
					return this.mstrXmlContent;
				}
				set
				{
					this.mstrXmlContent = value;
				}
			}

			public string Hash
			{
				get
				{
					return this.mstrHash;
				}
				set
				{
					this.mstrHash = value;
				}
			}

			public DateTime SendDate
			{
				get
				{
					return this.mdtSendDate;
				}
				set
				{
					this.mdtSendDate = value;
				}
			}

			public DateTime ValidationDate
			{
				get
				{
					return this.mdtValidationDate;
				}
				set
				{
					this.mdtValidationDate = value;
				}
			}

			public DateTime StartDate
			{
				get
				{
					return this.mdtStartDate;
				}
				set
				{
					this.mdtStartDate = value;
				}
			}

			public DateTime EndDate
			{
				get
				{
					return this.mdtEndDate;
				}
				set
				{
					this.mdtEndDate = value;
				}
			}

			public bool HasValidated
			{
				get
				{
					return this.mblnHasValidated;
				}
				set
				{
					this.mblnHasValidated = value;
				}
			}

			public bool HasAccepted
			{
				get
				{
					return this.mblnHasAccepted;
				}
				set
				{
					this.mblnHasAccepted = value;
				}
			}

			public string Errors
			{
				get
				{
					return this.mstrErrors;
				}
				set
				{
					this.mstrErrors = value;
				}
			}
		}

		/// <summary>
		/// Posts the receipt page for every month from the fixed start year through December of the
		/// current year and turns each receipt block into a MessageValidation. Each record is
		/// inserted at the front, so the array ends newest month first, and within a month the page
		/// order is reversed too. Column contents are also written to the trace.
		/// </summary>
		public MessageValidation[] GetMessageValidations()
		{
			List<MessageValidation> list = new List<MessageValidation>();

			int nowYear = DateTime.Now.Year;
			// Every month of the current year is requested, including ones still to come.
			for(int year = 2007; year <= nowYear; year ++)
			{
				for(int month = 1; month <= 12; month++)
				{
					NameValueCollection col = new NameValueCollection();
					col["hidAno"] = year.ToString();
					col["hidMes"] = month.ToString();
					col["txtCnpj"] = string.Empty;
					Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmRecibo.asp");
					
					string result = Post(uri, col);

					foreach(Match match in VALIDATION_REGEX.Matches(result))
					{
						string validationMatch = match.Value;						
						MatchCollection rows = ROW_REGEX.Matches(validationMatch);
						// rows[1] is the block's data row and rows[2] its error row; a data row
						// with fewer than eight cells throws ArgumentOutOfRangeException.
						string row1 = rows[1].Groups["inner"].Value;
						MatchCollection columns = DATA_REGEX.Matches(row1);
						string raw = columns[0].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						string hash = raw;
						Match aMatch = aRegex.Match(raw);
						string xml = string.Empty;
						// When the hash cell holds a link, its target is fetched relative to the
						// receipt page as the XML content and the link text becomes the hash;
						// otherwise the raw cell text is the hash.
						if (aMatch.Success)
						{
							string attr = aMatch.Groups["attributes"].Value;
							string href = hrefRegex.Match(attr).Groups["value"].Value;
							xml = Get(new Uri(uri, href), null);
							hash = aMatch.Groups["content"].Value;
						}

						System.Diagnostics.Trace.WriteLine("----------------------------------------");
						for(int i = 0 ; i < columns.Count ; i ++)
						{
							System.Diagnostics.Trace.WriteLine(i.ToString() + " - " + columns[i].Groups["inner"].Value);
						}
						System.Diagnostics.Trace.WriteLine("----------------------------------------");
						
						// Dates are lower-cased with <br> turned into a space, and only the first
						// ten characters, the length of a yyyy-mm-dd text, are parsed; shorter
						// text leaves the property at its default.
						string startDate = columns[2].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string endDate = columns[3].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string sendDate = columns[4].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string valDate = columns[5].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string hasVal = columns[6].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						string hasAccep = columns[7].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});

						// The error text is the inner HTML of the first table in the error row,
						// with <hr> separators turned into line breaks and outer blanks trimmed.
						string errorStr = rows[2].Groups["inner"].Value;
						Match tableMatch = TABLE_REGEX.Match(errorStr);
						string error = tableMatch.Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						error = error.Replace("<HR>", "\r\n");
						error = error.Replace("<hr>", "\r\n");
						error = error.Trim(new char[] { ' ', '\r', '\n' });
						
						MessageValidation val = new MessageValidation();
						val.Hash = hash;
						// A flag is true only when the cell reads SIM, in any case.
						val.HasValidated = hasVal.ToUpper() == "SIM";
						val.HasAccepted = hasAccep.ToUpper() == "SIM";
						val.Errors = error;
						val.XmlContent = xml;
						
						if (valDate.Length >= "2007-03-23".Length)
						{
							val.ValidationDate = DateTime.Parse(valDate.Substring(0, "2007-03-23".Length));
						}
						if (sendDate.Length >= "2007-03-23".Length)
						{
							val.SendDate = DateTime.Parse(sendDate.Substring(0, "2007-03-23".Length));							
						}
						if (startDate.Length >= "2007-03-23".Length)
						{
							val.StartDate = DateTime.Parse(startDate.Substring(0, "2007-03-23".Length));
						}
						if (endDate.Length >= "2007-03-23".Length)
						{
							val.EndDate = DateTime.Parse(endDate.Substring(0, "2007-03-23".Length));
						}
						list.Insert(0, val);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Performs the same scan as GetMessageValidations without the trace output.
		/// </summary>
		public MessageValidation[] GetAllMessageValidations()
		{
			int nowYear = DateTime.Now.Year;
			List<MessageValidation> list = new List<MessageValidation>();
			for(int year = 2007; year <= nowYear; year ++)
			{
				for(int month = 1; month <= 12; month++)
				{
					NameValueCollection col = new NameValueCollection();
					col["hidAno"] = year.ToString();
					col["hidMes"] = month.ToString();
					col["txtCnpj"] = string.Empty;
					Uri uri = new Uri("http://sngpc.anvisa.gov.br/sngpc_frmRecibo.asp");
					
					string result = Post(uri, col);

					foreach(Match match in VALIDATION_REGEX.Matches(result))
					{
						string validationMatch = match.Value;						
						MatchCollection rows = ROW_REGEX.Matches(validationMatch);
						string row1 = rows[1].Groups["inner"].Value;
						MatchCollection columns = DATA_REGEX.Matches(row1);
						string raw = columns[0].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						string hash = raw;
						Match aMatch = aRegex.Match(raw);
						string xml = string.Empty;
						if (aMatch.Success)
						{
							string attr = aMatch.Groups["attributes"].Value;
							string href = hrefRegex.Match(attr).Groups["value"].Value;
							xml = Get(new Uri(uri, href), null);
							
							hash = aMatch.Groups["content"].Value;
						}
					
						string startDate = columns[2].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string endDate = columns[3].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string sendDate = columns[4].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string valDate = columns[5].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'}).ToLower().Replace("<br>", " ");
						string hasVal = columns[6].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						string hasAccep = columns[7].Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						
						string errorStr = rows[2].Groups["inner"].Value;
						Match tableMatch = TABLE_REGEX.Match(errorStr);
						string error = tableMatch.Groups["inner"].Value.Trim(new char[] { ' ', '\t', '\r', '\n'});
						error = error.Replace("<HR>", "\r\n");
						error = error.Replace("<hr>", "\r\n");
						error = error.Trim(new char[] { ' ', '\r', '\n' });
						
						MessageValidation val = new MessageValidation();
						val.XmlContent = xml;
						val.Hash = hash;
						val.HasValidated = hasVal.ToUpper() == "SIM";
						val.HasAccepted = hasAccep.ToUpper() == "SIM";
						val.Errors = error;
						if (valDate.Length >= "2007-03-23".Length)
						{
							val.ValidationDate = DateTime.Parse(valDate.Substring(0, "2007-03-23".Length));
						}
						if (sendDate.Length >= "2007-03-23".Length)
						{
							val.SendDate = DateTime.Parse(sendDate.Substring(0, "2007-03-23".Length));							
						}
						if (startDate.Length >= "2007-03-23".Length)
						{
							val.StartDate = DateTime.Parse(startDate.Substring(0, "2007-03-23".Length));
						}
						if (endDate.Length >= "2007-03-23".Length)
						{
							val.EndDate = DateTime.Parse(endDate.Substring(0, "2007-03-23".Length));
						}
						list.Insert(0, val);
					}
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Keeps one receipt per hash: the first one seen, unless a later one in the array has a
		/// strictly later SendDate. For example, of two receipts with the same hash sent on
		/// different days, the later one is kept. A null Hash makes the dictionary throw.
		/// </summary>
		public static Dictionary<string, MessageValidation> ExtractFinalValidation(MessageValidation[] objMsgVal)
		{
			Dictionary<string, MessageValidation> dicMsgVal = new Dictionary<string, MessageValidation>();
			MessageValidation mes;
			foreach(MessageValidation msg in objMsgVal)
			{
				if (!dicMsgVal.ContainsKey(msg.Hash))
				{
					dicMsgVal[msg.Hash] = msg;
				}
				mes = (MessageValidation) dicMsgVal[msg.Hash];
				if ((mes != msg) && (msg.SendDate > mes.SendDate))
				{
					dicMsgVal[msg.Hash] = msg;
				}
			}
			return dicMsgVal;
		}
		#endregion

		#region Login Methods

		/// <summary>
		/// A login session: the HttpMethods holding its cookies and the time it was created, which
		/// GetLoginInfoForLogin uses to expire it.
		/// </summary>
		private class LoginInfo
		{
			private DateTime mdtCreationDate = DateTime.MinValue;
			private HttpMethods mobjHttpMethods = new HttpMethods();

			public LoginInfo()
			{
				mdtCreationDate = DateTime.Now;
			}

			public DateTime CreationDate
			{
				get
				{
					return this.mdtCreationDate;
				}
				set
				{
					this.mdtCreationDate = value;
				}
			}

			public HttpMethods Http
			{
				get
				{
					return this.mobjHttpMethods;
				}
				set
				{
					this.mobjHttpMethods = value;
				}
			}
		}
		
		/// <summary>
		/// Returns the cached session for this email, password and CNPJ, creating it on first use.
		/// An entry five minutes old or more is replaced by a fresh one with an empty HttpMethods,
		/// which makes DoLogin log in again.
		/// </summary>
		private LoginInfo GetLoginInfoForLogin(string email, string password, string cnpj)
		{
			// Only the CNPJ digits enter the key, so differently punctuated CNPJs share a session.
			string key = string.Format("{0}@{1}@{2}", email, password, CleanDots(cnpj));
			LoginInfo linfo = null;
			if (!gobjLoginInfoMap.ContainsKey(key))
			{
				gobjLoginInfoMap[key] = new LoginInfo();
			}
			linfo = (LoginInfo) gobjLoginInfoMap[key];
			TimeSpan span = DateTime.Now - linfo.CreationDate;
			if (span >= TimeSpan.FromMinutes(5))
			{
				gobjLoginInfoMap.Remove(key);
				linfo = new LoginInfo();
				gobjLoginInfoMap[key] = linfo;
				return linfo;
			}
			return linfo;
		}
		/// <summary>
		/// Logs in and selects the company whose CNPJ matches cnpj. It reuses the cached session if
		/// that session already has cookies. Otherwise it posts the credentials, offers each
		/// represented company in turn and runs the two-step representation post for it. A company
		/// is accepted when the company data page shows the requested CNPJ; if none matches,
		/// WebAnvisaException is thrown.
		/// </summary>
		public void DoLogin(string email, string password, string cnpj)
		{
			// All later Post and Get calls on this instance use the cached session object, which
			// other instances logged in with the same credentials may share.
			webMethods = GetLoginInfoForLogin(email, password, cnpj).Http;
			lock(webMethods)
			{		
				// Any cookie in the session counts as logged in, and the method returns without
				// checking further.
				if (webMethods.Cookies.Count > 0)
				{
					return;
				}

				/* ACESSAR A PÁGINA DE PERSISTÊNCIA */
				Uri uri = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");

				NameValueCollection loginNVC = new NameValueCollection();
				loginNVC["email"] = email;
				loginNVC["senha"] = password;
				string responseLogin = Post(uri, loginNVC);
				// The company's own id from the CNPJ lookup narrows ExtractCompanyId's list: when
				// it is found, only the companies up to and including it are tried.
				NameValueCollection myCompany = PostRecoverEnterprise(CleanDots(cnpj), string.Empty);
				string infoIdEmpr = myCompany["strIdeEmpre"];
				string idAlvo = null;
				EnterpriseInfo[] ei = null;
				idAlvo = ExtractCompanyId(responseLogin, out ei, 
					infoIdEmpr);
				Queue<EnterpriseInfo> winQue = new Queue<EnterpriseInfo>(ei);

				while(winQue.Count > 0)
				{
					// Each round starts from the next queued company and discards the id from the
					// previous round.
					idAlvo = null;
					bool blnHayOum = false;
					if (string.IsNullOrEmpty(idAlvo))
					{
						int len = ei.Length;
						if (len == 0)
						{
							throw new WebAnvisaException("Empresa não encontrada");
						}
						EnterpriseArgs args = new EnterpriseArgs(ei);
						args.SelectedEnterprise = winQue.Dequeue();
						if (args.SelectedEnterprise == null)
						{
							throw new WebAnvisaException("Não foi selecionada nenhuma Farmácia ou Drogaria.");
						}
						idAlvo = args.SelectedEnterprise.Id;
					}

					if (idAlvo == null)
					{
						throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);
					}

					string idPessoa = null;
					// The chosen id must still be an option of the login page's company select;
					// otherwise the login fails.
					foreach(Match selectMatch in selectRegex.Matches(responseLogin))
					{
						string attributesValue = selectMatch.Groups["attributes"].Value;
						Match nameMatch = nameRegex.Match(attributesValue);
						if (nameMatch.Success)
						{
							string name = nameMatch.Groups["value"].Value;
							if (String.Compare(name, "IDPESSOAREPRESENTADA", true) == 0)
							{
								string innerValue = selectMatch.Groups["content"].Value;
								foreach(Match optionMatch in optionRegex.Matches(innerValue))
								{
									string attributesValue2 = optionMatch.Groups["attributes"].Value;
									Match valueMatch = valueRegex.Match(attributesValue2);
									if ((valueMatch.Success) && (idAlvo == valueMatch.Groups["value"].Value))
									{
										idPessoa = valueMatch.Groups["value"].Value;
									}
								}
							}
						}
					}
					if (idPessoa == null)
					{
						throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);
					}

					/* ACESSAR A PÁGINA DE PERSISTÊNCIA (2o passo) */
					uri = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");
					string hidPessoaFisica = null;
					// The hidden hidPessoaFisica input of the login page is required for the
					// second step; if several exist, the last one wins.
					foreach(Match inputMatch in inputRegex.Matches(responseLogin))
					{
						string attributesValue = inputMatch.Groups["attributes"].Value;
						Match nameMatch = nameRegex.Match(attributesValue);
						if (nameMatch.Success && nameMatch.Groups["value"].Value == "hidPessoaFisica")
						{
							hidPessoaFisica = valueRegex.Match(attributesValue).Groups["value"].Value;
						}
					}

					if (hidPessoaFisica == null)
					{
						throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);
					}

					loginNVC.Clear();
					loginNVC["IDPESSOAREPRESENTADA"] = idPessoa;
					loginNVC["hidPessoaRepresentada"] = idAlvo;
					loginNVC["hidPessoaFisica"] = hidPessoaFisica;
					loginNVC["hidTipoPessoaRepresentada"] = string.Empty;
					loginNVC["hidNomeEmpresa"] = string.Empty;
					loginNVC["hidRepresentante"] = string.Empty;
					loginNVC["hidPasso"] = "1";
					// Step one of the representation post; the response lists the representation
					// types in CBOTIPOS.
					string responseLogin2 = Post(uri, loginNVC);

					string cboTipos = null;
					string repValue = null;
					// Options are read in order until one has the value 1. Without one, blnHayOum
					// marks this company as unusable and the next company is tried. Option values
					// must be numeric, since Convert.ToInt32 throws otherwise.
					foreach(Match selectMatch in selectRegex.Matches(responseLogin2))
					{
						string attributesValue = selectMatch.Groups["attributes"].Value;
						Match nameMatch = nameRegex.Match(attributesValue);
						if (nameMatch.Success)
						{
							string name = nameMatch.Groups["value"].Value;
							if (String.Compare(name, "CBOTIPOS", true) == 0)
							{
								string innerValue = selectMatch.Groups["content"].Value;
								bool found = false;
								foreach(Match optionMatch in optionRegex.Matches(innerValue))
								{
									string attributesValue2 = optionMatch.Groups["attributes"].Value;
									Match valueMatch = valueRegex.Match(attributesValue2);
									Match idMatch = idRegex.Match(attributesValue2);
									cboTipos = valueMatch.Groups["value"].Value;
									repValue = idMatch.Groups["value"].Value;
									if (Convert.ToInt32(cboTipos) == 1)
									{
										found = true;
										break;
									}
								}
								if (!found)
								{
									blnHayOum = true;
								}
							}
						}
						if (cboTipos != null)
						{
							break;
						}
					}						

					// Step two posts the chosen type and representative id, then reads the company
					// data page: the first cell mentioning cnpj marks the next cell as the CNPJ,
					// which is compared by digits.
					if ((cboTipos != null) && (repValue != null && !blnHayOum))
					{
						loginNVC["hidPasso"] = "2";
						loginNVC["CBOTIPOS"] = cboTipos;
						loginNVC["hidTipoPessoaRepresentada"] = cboTipos;
						loginNVC["hidRepresentante"] = repValue;
						responseLogin2 = Post(uri, loginNVC);
						string responseLogin3 = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmDadosEmpresa.asp"), null);
					
						bool getNext = false;
						foreach(Match tdMatch in tdRegex.Matches(responseLogin3))
						{
							string innerValue = tdMatch.Groups["content"].Value;
			
							if (getNext)
							{
								string cnpjValue = CleanDots(innerValue).Trim();
								if (cnpjValue == CleanDots(cnpj).Trim())
								{
									if (blnHayOum)
									{
										throw new WebAnvisaException(
											"Não existe responsável técnico para este login.");
									}
									mblnLoggedIn = true;
									mstrEmail = email;
									mstrPassword = password;
									mstrCnpj = cnpj;
									return;
								}
								else
								{
									// A different CNPJ ends this company's check, and the loop
									// moves on to the next company.
									break;
								}
							}
							else
							{
								if (innerValue.ToLower().IndexOf("cnpj") != -1)
								{
									getNext = true;
								}
							}
						}
						idAlvo = null;
					}
				}
				
				// Reached when every queued company has been tried without a CNPJ match.
				throw new WebAnvisaException("O SNGPC recusou seu email ou senha. Verifique se seus dados cadastrais estão corretos.");
			}
		}		

		/// <summary>
		/// Summary of one company reachable with a login; GetEnterprises fills it from the company
		/// data page.
		/// </summary>
		public class EnterpriseStruct
		{
			private string mstrName;
			private string mstrCNPJ;
			private string mstrTechResponseName;
			private string mstrCrf;
			private string mstrCrfUf;

			public EnterpriseStruct()
			{
			}

			public string TechResponseName
			{
				get
				{
					return this.mstrTechResponseName;
				}
				set
				{
					this.mstrTechResponseName = value;
				}
			}

			public string Crf
			{
				get
				{
					return this.mstrCrf;
				}
				set
				{
					this.mstrCrf = value;
				}
			}

			public string CrfUf
			{
				get
				{
					return this.mstrCrfUf;
				}
				set
				{
					this.mstrCrfUf = value;
				}
			}

			public string Name
			{
				get
				{
					return this.mstrName;
				}
				set
				{
					this.mstrName = value;
				}
			}

			public string CNPJ
			{
				get
				{
					return this.mstrCNPJ;
				}
				set
				{
					this.mstrCNPJ = value;
				}
			}

			/// <summary>
			/// Shows the name with the formatted CNPJ, e.g. "Name (12.345.678/0001-95)"; a null
			/// CNPJ makes ToCnpj throw.
			/// </summary>
			public override string ToString()
			{
				StringBuilder builder = new StringBuilder();
				builder.Append(this.Name).Append(" (").Append(WebAnvisa.ToCnpj(this.CNPJ)).Append(")");
				return builder.ToString();
			}
		}

		/// <summary>
		/// Connect to the ANVISA.
		/// </summary>
		public EnterpriseStruct[] GetEnterprises(string email, string password)
		{
			// Logs in and walks every represented company, running the same two-step
			// representation posts as DoLogin for each. It returns the name, CNPJ, technical
			// responsible and CRF of each company that offers representation type 1. It uses the
			// current webMethods session rather than the login cache, and each company's step two
			// switches the session's represented company.
			List<EnterpriseStruct> list = new List<EnterpriseStruct>();
			
			Uri uri = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");

			NameValueCollection loginNVC = new NameValueCollection();
			loginNVC["email"] = email;
			loginNVC["senha"] = password;
			string responseLogin = Post(uri, loginNVC);

			string idAlvo = null;
			EnterpriseInfo[] ei = null;
			// With an empty id, ExtractCompanyId normally matches no option and returns all of
			// them.
			idAlvo = ExtractCompanyId(responseLogin, out ei, string.Empty);
			Queue<EnterpriseInfo> winQue = new Queue<EnterpriseInfo>(ei);

			while(winQue.Count > 0)
			{
				idAlvo = null;
				bool blnHayOum = false;
				int len = ei.Length;
				if (len == 0)
				{
					throw new WebAnvisaException("Empresa não encontrada");
				}
				EnterpriseArgs args = new EnterpriseArgs(ei);
				args.SelectedEnterprise = winQue.Dequeue();
				idAlvo = args.SelectedEnterprise.Id;

				EnterpriseStruct es = new EnterpriseStruct();
				// Removes the first hyphen followed by digits from the display name, e.g. "Name -
				// 123" becomes "Name".
				Regex regEmp1 = new Regex(@"\-\s*[0-9]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				es.Name = args.SelectedEnterprise.Name;
				Match mExpNum = regEmp1.Match(es.Name);
				if (mExpNum.Success)
				{
					es.Name = es.Name.Remove(mExpNum.Index, mExpNum.Length).Trim();
				}
				if (idAlvo == null)
				{
					throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);
				}

				string idPessoa = null;
				foreach(Match selectMatch in selectRegex.Matches(responseLogin))
				{
					string attributesValue = selectMatch.Groups["attributes"].Value;
					Match nameMatch = nameRegex.Match(attributesValue);
					if (nameMatch.Success)
					{
						string name = nameMatch.Groups["value"].Value;
						if (String.Compare(name, "IDPESSOAREPRESENTADA", true) == 0)
						{
							string innerValue = selectMatch.Groups["content"].Value;
							foreach(Match optionMatch in optionRegex.Matches(innerValue))
							{
								string attributesValue2 = optionMatch.Groups["attributes"].Value;
								Match valueMatch = valueRegex.Match(attributesValue2);
								if ((valueMatch.Success) && (idAlvo == valueMatch.Groups["value"].Value))
								{
									idPessoa = valueMatch.Groups["value"].Value;
								}
							}
						}
					}
				}
				if (idPessoa == null)
				{
					throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);
				}

				/* ACESSAR A PÁGINA DE PERSISTÊNCIA (2o passo) */
				uri = new Uri("http://sngpc.anvisa.gov.br/includes/AcessoPersistir.asp");
				string hidPessoaFisica = null;
				foreach(Match inputMatch in inputRegex.Matches(responseLogin))
				{
					string attributesValue = inputMatch.Groups["attributes"].Value;
					Match nameMatch = nameRegex.Match(attributesValue);
					if (nameMatch.Success && nameMatch.Groups["value"].Value == "hidPessoaFisica")
					{
						hidPessoaFisica = valueRegex.Match(attributesValue).Groups["value"].Value;
					}
				}

				if (hidPessoaFisica == null)
				{
					throw new WebAnvisaException(LOGIN_ERROR_MESSAGE);
				}

				loginNVC.Clear();
				loginNVC["IDPESSOAREPRESENTADA"] = idPessoa;
				loginNVC["hidPessoaRepresentada"] = idAlvo;
				loginNVC["hidPessoaFisica"] = hidPessoaFisica;
				loginNVC["hidTipoPessoaRepresentada"] = string.Empty;
				loginNVC["hidNomeEmpresa"] = string.Empty;
				loginNVC["hidRepresentante"] = string.Empty;
				loginNVC["hidPasso"] = "1";
				string responseLogin2 = Post(uri, loginNVC);

				string cboTipos = null;
				string repValue = null;
				foreach(Match selectMatch in selectRegex.Matches(responseLogin2))
				{
					string attributesValue = selectMatch.Groups["attributes"].Value;
					Match nameMatch = nameRegex.Match(attributesValue);
					if (nameMatch.Success)
					{
						string name = nameMatch.Groups["value"].Value;
						if (String.Compare(name, "CBOTIPOS", true) == 0)
						{
							string innerValue = selectMatch.Groups["content"].Value;
							bool found = false;
							foreach(Match optionMatch in optionRegex.Matches(innerValue))
							{
								string attributesValue2 = optionMatch.Groups["attributes"].Value;
								Match valueMatch = valueRegex.Match(attributesValue2);
								Match idMatch = idRegex.Match(attributesValue2);
								cboTipos = valueMatch.Groups["value"].Value;
								repValue = idMatch.Groups["value"].Value;
								if (Convert.ToInt32(cboTipos) == 1)
								{
									found = true;
									break;
								}
							}
							if (!found)
							{
								blnHayOum = true;
							}
						}
					}
					if (cboTipos != null)
					{
						break;
					}
				}						

				if ((cboTipos != null) && (repValue != null && !blnHayOum))
				{
					loginNVC["hidPasso"] = "2";
					loginNVC["CBOTIPOS"] = cboTipos;
					loginNVC["hidTipoPessoaRepresentada"] = cboTipos;
					loginNVC["hidRepresentante"] = repValue;
					responseLogin2 = Post(uri, loginNVC);
					string responseLogin3 = Get(new Uri("http://sngpc.anvisa.gov.br/sngpc_frmDadosEmpresa.asp"), null);
					
					string curLabel = string.Empty;
					bool getNext = false;
					// Cells alternate label and value: a label mentioning cnpj, responsável
					// técnico or crf marks the next cell as its value. The checks run in that
					// order, so a label naming two of them is read as the first.
					foreach(Match tdMatch in tdRegex.Matches(responseLogin3))
					{
						string innerValue = tdMatch.Groups["content"].Value;
			
						if (getNext)
						{
							if (curLabel.ToLower().IndexOf("cnpj") != -1)
							{
								string cnpjValue = CleanDots(innerValue).Trim();
								es.CNPJ = cnpjValue;
							}
							else if (curLabel.ToLower().IndexOf("responsável técnico") != -1)
							{
								// The trailing parenthesised part is cut from the responsible
								// person's name; if there is none, the empty match removes
								// nothing.
								Match removeMatch = endParentesisRegex.Match(innerValue);
								string responsible = innerValue.Remove(removeMatch.Index, removeMatch.Length).Trim();
								es.TechResponseName = responsible;
							}
							else if (curLabel.ToLower().IndexOf("crf") != -1)
							{
								Match innerMatch = crfSplitterRegex.Match(innerValue);
								string crf = innerMatch.Groups["crf"].Value;
								string uf = innerMatch.Groups["uf"].Value;
								es.Crf = crf;
								es.CrfUf = uf;
							}
							getNext = false;
						}
						else
						{
							curLabel = innerValue;
							if ((curLabel.ToLower().IndexOf("cnpj") != -1) || (curLabel.ToLower().IndexOf("responsável técnico") != -1) || (curLabel.ToLower().IndexOf("crf") != -1))
							{
								getNext = true;
							}
						}
					}
					// Companies whose CBOTIPOS lacks type 1 never reach this point and are left
					// out of the result.
					list.Add(es);
					idAlvo = null;
				}
			}
			return list.ToArray();
		}
		#endregion
	}
}
