/*
 * Names the movie showtime background job, and gives the file and tag its tracing uses.
 */
namespace Lanrovo.Mobile.Constants
{
	public static class BackgroundJobConstants
	{
		public const string MovieShowtimeJobName = "Movie-Showtime-Job";
		public const string TracerFilename = "BackgroundJobTracer.txt";
		public const string TracerTag = "BACKGROUND_JOB";
	}
}
