/*
 * Plain holder for a file's name, creation time and size in bytes.
 */
using System;
namespace Lanrovo.Mobile.Common.Interfaces
{
	public class FileInfo
	{
		public string Filename { get; set; }
		public DateTimeOffset CreationDate { get; set; }
		public long Length { get; set; }
	}
}
