/*
 * Integer result codes for logging. SUCCESS is zero, and each failure code adds FAIL (the sign
 * bit), a module bit (COREMOD or MODLOGIN) and a small per-module number.
 */
namespace BraroDor
{
    using UnityEngine;
    public class BraroDorLogCode
    {
		public const int SUCCESS = 0;
		public const int FAIL =  unchecked((int)0x80000000);

		public const int COREMOD =  0x00800000;
		public const int MODLOGIN =  0x01000000;

		/// <summary>
		/// 0x80000000 + 0x00800000 + 1 gives 0x80800001. That is a negative int, so every failure
		/// code compares below SUCCESS.
		/// </summary>
		public const int EXCEPTION =  FAIL + COREMOD + 0x00000001;

		public const int ALREADYCONNECTING = FAIL + COREMOD + 0x00000002;

		public const int STARTLISTENTHREAD = FAIL + COREMOD + 0x00000003;

		public const int STARTLISTEN = FAIL + COREMOD + 0x00000004;

		public const int NEWCONNECTION = FAIL + COREMOD + 0x00000005;

		public const int CLIENTDISCONNECT = FAIL + COREMOD + 0x00000006;

		public const int CLOSE = FAIL + COREMOD + 0x00000007;

		public const int RECEIVEDATAFAIL = FAIL + COREMOD + 0x00000008;

		public const int SENDDATAFAIL = FAIL + COREMOD + 0x00000009;

		public const int DISCONNECT = FAIL + COREMOD + 0x0000000A;

		public const int TEST = FAIL + COREMOD + 0x0001869F;

		public const int MODLOGINEXCEPTION = FAIL + MODLOGIN + 0x00000001;
    }
}
