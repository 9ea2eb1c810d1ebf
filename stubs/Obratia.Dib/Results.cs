// Stand-in for the native media engine (Obratia.Dib): results of engine calls.
namespace Obratia.Dib
{
    public class CDibError
    {
    }

    public class Result : CDibError
    {
        private readonly int code;
        private readonly bool succeeded;
        private readonly string message;
        private readonly string details;

        protected Result(int code, bool succeeded, string message, string details)
        {
            this.code = code;
            this.succeeded = succeeded;
            this.message = message;
            this.details = details;
        }

        public bool Succeeded()
        {
            return succeeded;
        }

        public bool Failed()
        {
            return !succeeded;
        }

        public int GetResultCode()
        {
            return code;
        }

        public string GetErrorMessage()
        {
            return message;
        }

        public string GetDetails()
        {
            return string.IsNullOrEmpty(details) ? message : message + ": " + details;
        }

        public override string ToString()
        {
            return GetDetails();
        }
    }

    public class ResultOK : Result
    {
        public const int Type = 0;

        public ResultOK()
            : base(Type, true, "OK", null)
        {
        }
    }

    public class ResultFalse : Result
    {
        public const int Type = 1;

        public ResultFalse()
            : base(Type, true, "False", null)
        {
        }
    }

    public class ResultError : Result
    {
        public const int Type = -1;

        public ResultError()
            : base(Type, false, "Error", null)
        {
        }

        public ResultError(string details)
            : base(Type, false, "Error", details)
        {
        }
    }

    public class ResultEndOfStream : Result
    {
        public const int Type = 2;

        public ResultEndOfStream()
            : base(Type, true, "End of stream", null)
        {
        }
    }

    public class ResultInvalidOperation : Result
    {
        public const int Type = -2;

        public ResultInvalidOperation(string details)
            : base(Type, false, "Invalid operation", details)
        {
        }
    }

    public class ResultUnexpected : Result
    {
        public const int Type = -3;

        public ResultUnexpected()
            : base(Type, false, "Unexpected", null)
        {
        }
    }

    public class ResultNotSupported : Result
    {
        public const int Type = -4;

        public ResultNotSupported()
            : base(Type, false, "Not supported", null)
        {
        }
    }

    public class ResultNullPointer : Result
    {
        public const int Type = -5;

        public ResultNullPointer()
            : base(Type, false, "Null pointer", null)
        {
        }

        public ResultNullPointer(string details)
            : base(Type, false, "Null pointer", details)
        {
        }
    }

    public class ResultNotImplemented : Result
    {
        public const int Type = -6;

        public ResultNotImplemented()
            : base(Type, false, "Not implemented", null)
        {
        }
    }
}
