/*
 * Pairs a transcoder result code with a native Dib result, and implicit conversions in both
 * directions let either kind be returned where the other is expected. Converting back yields a
 * native error only when the code is RC_FAIL and the native result still succeeded.
 */
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class TResult
    {
        public enum EResultCodes
        {
            RC_OK = 0,
            RC_NoMoreDataNeeded = 1,
            RC_FAIL = -1
        }

        public TResult.EResultCodes resultCode;

        /// <summary>
        /// Starts as success, so a TResult built from a code alone converts back to success unless
        /// that code is RC_FAIL.
        /// </summary>
        public Obratia.Dib.Result dibResult = new Obratia.Dib.ResultOK();

        public TResult()
        {
        }

        public TResult(TResult.EResultCodes code)
        {
            this.resultCode = code;
        }

        public static implicit operator Obratia.Soa.Facility.Transcoder.Model.TResult(Obratia.Dib.Result dibResult)
        {
            // The result code stays RC_OK, the enum default, even when the wrapped native result
            // failed.
            return new Obratia.Soa.Facility.Transcoder.Model.TResult { dibResult = dibResult };
        }

        /// <summary>
        /// A failure code with a successful native result becomes a native error.
        /// </summary>
        public static implicit operator Obratia.Dib.Result(Obratia.Soa.Facility.Transcoder.Model.TResult result)
        {
            return result.resultCode == TResult.EResultCodes.RC_FAIL && result.dibResult.Succeeded() ? new Obratia.Dib.ResultError() : result.dibResult;
        }
    }
}
