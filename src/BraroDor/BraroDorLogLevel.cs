/*
 * Log levels are bit flags, and the composites OR them together: DEFAULT is NORMAL, WARN and
 * ERROR, so it is ALL without DEBUG.
 */
namespace BraroDor
{
	public class BraroDorLogLevel
	{
		public const int NONE = 0;
		public const int DEBUG = 1 << 0;
		public const int NORMAL = 1 << 1;
		public const int WARN = 1 << 2;
		public const int ERROR = 1 << 3;
		public const int ERRORONLY = ERROR | WARN;
		public const int DEFAULT = NORMAL | ERRORONLY;
		public const int ALL = DEBUG | NORMAL | ERRORONLY;
	}
}
