#region Using directives
using System.IO;
#endregion

namespace LineCounterPrototype
{
	/// <summary>
	/// Singly linked stack of pushed-back characters; the head is the next one to be read.
	/// </summary>
	internal class CharStack
	{
		public int data;
		public CharStack next;

		public CharStack(int data, CharStack next)
		{
			this.data = data;
			this.next = next;
		}
	}

	/// <summary>
	/// Represents a reader that can read a sequential series of unicode characters
	/// </summary>
	public class MyStreamReader
	{
		private StreamReader sReader;
		/// <summary>
		/// Null means nothing is pushed back and reads go straight to the underlying reader.
		/// </summary>
		private CharStack returnedChars = null;

		/// <summary>
		/// This constructor allows us to produce a stream reader with the ability to put back text
		/// </summary>
		/// <param name="sReader"></param>
		public MyStreamReader(StreamReader sReader)
		{
			this.sReader = sReader;
		}
		/// <summary>
		/// Puts back a single character into the reader
		/// </summary>
		public void PutBack(int data)
		{
			returnedChars = new CharStack(data, returnedChars);
		}

		/// <summary>
		/// This method discovers if the next characters are within the parameter text
		/// </summary>
		/// <param name="text">The text that is being tested</param>
		/// <param name="currentReadChar">The character to be put back</param>
		/// <param name="ignoreSpaces">We may ask the function to wipe out the spaces in the string</param>
		/// <param name="ignoreCase">We may ask the function to wipe out the case (lower/upper)</param>
		/// <returns>True if the string is present, otherwise false</returns>
		public bool IsNextString(string text, int currentReadChar, bool ignoreSpaces, bool ignoreCase)
		{
			int iReadChar;
			// Empty text reads nothing and returns false, leaving the current character pushed
			// back.
			bool bReadText = (text.Length > 0);
			System.Collections.ArrayList arrBuffered = new System.Collections.ArrayList();
			int iTextPosition = 0;
			int iReadCharCount = 0;

			// The current character goes back first, so the first Read below returns it and the
			// match starts from it.
			PutBack(currentReadChar);

			while (iTextPosition < text.Length)
			{
				iReadChar = Read();
				arrBuffered.Add(iReadChar);
				iReadCharCount++;

				// A skipped space does not advance iTextPosition, so with ignoreSpaces "a b"
				// matches the text "ab".
				if (iReadChar != text[iTextPosition])
				{
					if (ignoreSpaces && iReadChar == ' ')
					{
						// If we have a space and the spaces aren't compared, skip to the next character
						continue;
					}
					else if (ignoreCase && (char.ToLower((char)iReadChar) == char.ToLower(text[iTextPosition])))
					{
						// If we ignore the case and they are the same on the other case, go for the next character as if they were the same
						iTextPosition++;
						continue;
					}
					else
					{
						// Otherwise we return false and put back the right number of characters if more than one
						bReadText = false;
						break;
					}
				}

				iTextPosition++;
			}

			// On a mismatch every consumed character except the first is pushed back, last one
			// first, so they come out again in their original order; the first, the caller's
			// current character, stays consumed.
			while (iReadCharCount > 1 && !bReadText)
			{
				PutBack((int)arrBuffered[iReadCharCount - 1]);
				iReadCharCount--;
			}
			return bReadText;
		}

		/// <summary>
		/// This method returns the next character to be read but it doesn't remove it from the stream
		/// </summary>
		/// <returns>the next character to be read</returns>
		public int Peek()
		{
			// Pushed-back characters take priority over the stream, matching the order Read uses.
			if (returnedChars == null)
				return sReader.Peek();
			else
				return returnedChars.data;
		}

		/// <summary>
		/// Closes the stream
		/// </summary>
		public void Close()
		{
			sReader.Close();
		}

		/// <summary>
		/// This method returns the next character of the stream
		/// </summary>
		/// <returns>The next character in the int format</returns>
		public int Read()
		{
			// Returns -1 at end of stream, as StreamReader does; a pushed-back -1 comes back as -1
			// too.
			if (returnedChars == null)
			{
				return sReader.Read();
			}
			else
			{
				int iChar = returnedChars.data;
				returnedChars = returnedChars.next;
				return iChar;
			}
		}

	}
}
