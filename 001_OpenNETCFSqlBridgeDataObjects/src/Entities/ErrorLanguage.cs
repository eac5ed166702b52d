/*
 * Packs four UI message strings into one fixed 660-byte UTF-16 buffer.
 */
using System;

using System.Text;

namespace OpenNETCF.SqlBridge.DataObjects.Entities
{
	public class ErrorLanguage : IEntity
	{
		public const int Length = 660;

		public string UIBoldMessage;
		public string UIErrorMessage;
		public string UISolutionMessage;
		public string UILEDMessage;

		public byte[] Serialize()
		{
            // Layout: bold at 0, error at 200, solution at 400 and LED at 600, so 200+200+200+60 =
            // 660. Longer text is cut at the slot size (100 or 30 characters), and shorter text
            // leaves zero bytes. A null string makes GetBytes throw.
            byte[] data = new byte[Length];
            int offset = 0;

            byte[] bold = Encoding.Unicode.GetBytes(UIBoldMessage);
            Buffer.BlockCopy(bold, 0, data, offset, bold.Length <= 200 ? bold.Length : 200);
            offset += 200;
            byte[] err = Encoding.Unicode.GetBytes(UIErrorMessage);
            Buffer.BlockCopy(err, 0, data, offset, err.Length <= 200 ? err.Length : 200);
            offset += 200;
            byte[] solut = Encoding.Unicode.GetBytes(UISolutionMessage);
            Buffer.BlockCopy(solut, 0, data, offset, solut.Length <= 200 ? solut.Length : 200);
            offset += 200;
            byte[] led = Encoding.Unicode.GetBytes(UILEDMessage);
            Buffer.BlockCopy(led, 0, data, offset, led.Length <= 60 ? led.Length : 60);

            return data;
		}
	}
}
