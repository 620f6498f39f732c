/*
 * Contract for fetching a named PDF document as a readable stream.
 */
using System.IO;
namespace torderex.edu.lb
{
	public interface IDownloader
	{
		Stream DownloadPdfStream(string URL,string documentName);
	}
}
