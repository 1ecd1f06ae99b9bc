/*
 * Static helpers for a Windows Forms program. They turn free text into escaped regular expression
 * patterns, test and clean strings (dates, digits, accents, blank checks), convert and hit-test
 * rectangles, swap a container's child control, load embedded images and produce uppercase hex MD5
 * digests. BuildPatternOr reads the shared compiled regex directly, and BuildPatternAnd reads it
 * through SplitWords; that regex splits input into runs of non-whitespace. Both hash overloads
 * format their digest through ToHexString. The only state kept is that regex and the accent table.
 */
using System;
using System.IO;
using System.Text;
using System.Security;
using System.Reflection;
using System.Drawing;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TalnoZa
{
	/// <summary>
	/// Summary description for CaldazoUtils.
	/// </summary>
	public class CaldazoUtils
	{
		/// <summary>
		/// Each match is one run of non-whitespace characters; the ignore-case flag has no effect
		/// on this pattern.
		/// </summary>
		private static Regex mobjSpaceRegex = new Regex("([\\S]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);

		/// <summary>
		/// Permite a construção de uma expressão regular com vários terms
		/// separados por or
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string BuildPatternOr(string input)
		{
			// Escaped words are joined with "|" inside one group, so "a.b c" gives "(a\.b|c)";
			// input with no words gives "()", which matches the empty string.
			StringBuilder builder = new StringBuilder();

			builder.Append("(");

			bool firedOr = false;
			MatchCollection matches = mobjSpaceRegex.Matches(input);
			foreach(Match i in matches)
			{
				if(firedOr)
					builder.Append("|");

				firedOr = true;

				//Pattern
				builder.Append(Regex.Escape(i.Groups[0].Value));
			}

			builder.Append(")");

			return builder.ToString();
		}

		/// <summary>
		/// Escaped words are joined by ".+", so "foo bar" gives "foo.+bar", matching both words in
		/// that order with at least one character between; input with no words gives an empty
		/// pattern.
		/// </summary>
		public static string BuildPatternAnd(string input)
		{
			StringBuilder builder = new StringBuilder();

			bool anded = false;
			string[] words = SplitWords(input);
			foreach(string i in words)
			{
				if(anded)
					builder.Append(".+");

				anded = true;

				//Pattern
				builder.Append(Regex.Escape(i));
			}

			return builder.ToString();
		}

		public static string[] SplitWords(string input)
		{
			//Comp1 Comp2
			//( 		[\S]+ 		 )
			MatchCollection matches = mobjSpaceRegex.Matches(input);

			// The array is sized to the match count, so whitespace-only input yields an empty
			// array.
			string[] words = new string[matches.Count];
			int index = 0;
			foreach(Match i in matches)
			{
				words[index++] = i.Groups[0].Value;
			}

			return words;
		}

		#region .Carregar uma imagem do resource embutido
		/// <summary>
		/// Permite carregar um arquivo embutido na Assembly provida como namespace
		/// </summary>
		/// <param name="assembly"></param>
		/// <param name="imageNamespace"></param>
		/// <returns></returns>
		public static Image LoadImageFromResource(Assembly assembly, string imageNamespace)
		{
			//obtendo o stream para a imagem
			Stream resource = assembly.GetManifestResourceStream(imageNamespace);
			// Returns null when no resource has that exact manifest name; the stream is left open
			// because GDI+ reads from it for as long as the image lives.
			if(resource == null)
				return null;

			//criar a imagem
			return Image.FromStream(resource);
		}
		#endregion

		public static RectangleF ToRectangleF(Rectangle rectangle)
		{
			return new RectangleF(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);
		}

		public static Rectangle ToRectangle(RectangleF rectangleF)
		{
			// The casts truncate toward zero, so a Left of 1.9 becomes 1 and -1.5 becomes -1.
			return new Rectangle((int)rectangleF.Left, (int)rectangleF.Top, (int)rectangleF.Width, (int)rectangleF.Height);
		}

		public static bool HitTest(Point point, Rectangle rectangle)
		{
			// Unlike Rectangle.Contains, Right and Bottom are inclusive: for (0,0,10,10) the point
			// (10,10) is a hit.
			if((point.X >= rectangle.Left) && (point.X <= rectangle.Right) && (point.Y >= rectangle.Top) && (point.Y <= rectangle.Bottom))
				return true;

			return false;
		}

		public static bool HitTest(Rectangle inRectangle, Rectangle outRectangle)
		{
			// True only when inRectangle lies wholly inside outRectangle, edges allowed to touch;
			// mere overlap gives false.
			if((inRectangle.Left >= outRectangle.Left) && (inRectangle.Right <= outRectangle.Right) && (inRectangle.Top >= outRectangle.Top) && (inRectangle.Bottom <= outRectangle.Bottom))
				return true;

			return false;
		}

		public static void SetInnerControl(Control container, Control innerControl)
		{
			container.Select();

			// Layout is suspended so that removing and adding children leads to one layout pass at
			// ResumeLayout.
			container.SuspendLayout();
			//remover antigo
			Control[] controls = new Control[container.Controls.Count];
			// The children are copied out first because removing from Controls while enumerating
			// it would change the collection under the loop; removed controls are not disposed
			// here.
			container.Controls.CopyTo(controls, 0);
			foreach(Control i in controls)
				container.Controls.Remove(i);

			//adicionar novo
			if(innerControl != null)
			{
				container.Controls.Add(innerControl);
				innerControl.Select();

				innerControl.Dock = DockStyle.Fill;
				innerControl.Select();
			}
			container.ResumeLayout();
		}

		public static bool IsDate(string input)
		{
			try
			{
				// Parsing follows the current culture; null, empty or unparseable input lands in
				// the catch and gives false.
				DateTime.Parse(input);
				return true;
			}
			catch
			{
			}

			return false;
		}

		public static bool IsNumber(string input)
		{
			// Empty input gives false and null throws on Length. Char.IsNumber accepts any Unicode
			// numeric character, so "½" passes, while signs and separators make "-1" or "1.5"
			// fail.
			if(input.Length == 0)
				return false;

			foreach(char i in input)
			{
				//se for inválido
				if(Char.IsNumber(i) == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Indica se um string não é null nem somente espaços
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static bool HasTextTrimmed(string input)
		{
			if(input != null && input.Trim() != string.Empty)
				return true;

			return false;
		}

		/// <summary>
		/// Indica se um string não é null nem vazio
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static bool HasText(string input)
		{
			if(input != null && input != string.Empty)
				return true;

			return false;
		}

		#region Accents
		/// <summary>
		/// Each group lists a base letter first, then its accented uppercase forms.
		/// </summary>
		static readonly string[] ACCENTS = new string[]{"AÀÁÃÄÂ", "EÉÊË", "IÍÎÏ", "OÓÔÖÕ", "UÚÛÜ", "CÇ"};

		public static string RemoveAccents(string searchText)
		{
			StringBuilder sb = new StringBuilder();

			// The text is uppercased first, so the lookup needs only uppercase forms: "ação"
			// becomes "ACAO", with 'Ç' found in the "CÇ" group and mapped to 'C'.
			string search = searchText.ToUpper();
			foreach(char i in search)
			{
				bool foundChar = false;
				foreach(string j in ACCENTS)
				{
					if(j.IndexOf(i) == -1)
						continue;
					else
					{
						sb.Append(j[0]);
						foundChar = true;
						break;
					}
				}

				if(foundChar == false)
					sb.Append(i);
			}

			return sb.ToString();
		}
		#endregion

		#region Métodos para geração de MD5
		/// <summary>
		/// Garantido de gerar o mesmo código hash para qualquer máquina no mundo
		/// </summary>
		/// <param name="xml"></param>
		/// <returns></returns>
		public static string GenerateHash(string xml)
		{
			ASCIIEncoding encoding = new ASCIIEncoding();
			MD5CryptoServiceProvider cryptoProvider = new MD5CryptoServiceProvider();
			// Carriage returns, line feeds and tabs are removed so texts differing only in those
			// characters hash the same; ASCII encoding then turns each non-ASCII character into
			// '?', so "é" and "è" hash alike.
			xml = xml.Replace("\r", "").Replace("\n", "").Replace("\t", "");
			byte[] buffer = encoding.GetBytes(xml);
			buffer = cryptoProvider.ComputeHash(buffer);
			// MD5 yields 16 bytes, so the result is 32 hex characters.
			return ToHexString(buffer);
		}

		public static string GenerateHash(byte[] buffer)
		{
			MD5CryptoServiceProvider cryptoProvider = new MD5CryptoServiceProvider();
			byte[] hashBuffer = cryptoProvider.ComputeHash(buffer);

			return ToHexString(hashBuffer);
		}

		public static string ToHexString(byte[] objBuffer)
		{
			StringBuilder builder = new StringBuilder();
			foreach(byte i in objBuffer)
			{
				// Two uppercase hex digits per byte, so {0x0A, 0xFF} gives "0AFF".
				builder.AppendFormat("{0:X2}", i);
			}
			return builder.ToString();
		}
		#endregion

		public static void DrawBorder(Control control, Graphics graphics, Border3DSide borders)
		{
			// The etched border spans the control's full size from the graphics origin, drawing
			// only the requested sides.
			ControlPaint.DrawBorder3D(graphics, new Rectangle(0, 0, control.Width, control.Height), Border3DStyle.Etched, borders);
		}

		/// <summary>
		/// Gives the same result as ToRectangleF.
		/// </summary>
		public static RectangleF Rectangle2RectangleF(Rectangle rect)
		{
			RectangleF buffer = new RectangleF();
			buffer.X = rect.X;
			buffer.Y = rect.Y;
			buffer.Width = rect.Width;
			buffer.Height = rect.Height;

			return buffer;
		}

		public static string ExtractNumbesOnly(string input)
		{
			StringBuilder builder = new StringBuilder();

			foreach(char i in input)
			{
				// "(11) 9876-5432" gives "1198765432"; as in IsNumber, any Unicode numeric
				// character is kept.
				if(Char.IsNumber(i))
					builder.Append(i);
			}

			return builder.ToString();
		}
	}
}
