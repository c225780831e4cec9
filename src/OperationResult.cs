/*
 * Carries the outcome of an operation: a ResultStatus, a message, an optional typed payload, a
 * return URL and untyped error data. An instance starts as Failure unless a status is given, and
 * the SetSuccess and SetOperation methods update it in place. The non-generic OperationResult
 * fixes the payload type to string. It overrides each virtual property with a plain pass-through
 * to the base, so it stores the same fields the same way.
 */
using System;
using System.Xml.Serialization;

namespace CommonLibrary
{
    public class OperationResult<T>
    {
        /// <summary>
        /// Status is set explicitly because the enum's zero value matches none of its named
        /// members. Message, ReturnUrl and AppendData stay at their defaults.
        /// </summary>
        public OperationResult()
        {
            Status = ResultStatus.Failure;
        }

        public OperationResult(ResultStatus status) : this(status, null) { }

        public OperationResult(ResultStatus status, string message) : this(status, message, default(T)) { }

        public OperationResult(ResultStatus status, string message, T appendData) : this(status, message, appendData, null) { }

        /// <summary>
        /// Each shorter constructor chains here and fills any missing argument with null or
        /// default(T).
        /// </summary>
        public OperationResult(ResultStatus status, string message, T appendData, string returnUrl)
        {
            Status = status;
            ReturnUrl = returnUrl;
            Message = message;
            AppendData = appendData;
        }

        public virtual ResultStatus Status { get; set; }

        /// <summary>
        /// XmlSerializer writes Message as an XML attribute rather than as a child element.
        /// </summary>
        [XmlAttribute]
        public virtual string Message { get; set; }

        public virtual T AppendData { get; set; }

        public virtual string ReturnUrl { get; set; }

        /// <summary>
        /// No constructor or Set method here assigns this, so callers must set it directly.
        /// </summary>
        public virtual object ErrorData { get; set; }

        /// <summary>
        /// AppendData and ReturnUrl keep their current values.
        /// </summary>
        public void SetSuccess(string message)
        {
            Status = ResultStatus.Success;
            Message = message;
        }
        public void SetSuccess(string message, T appendData)
        {
            Status = ResultStatus.Success;
            AppendData = appendData;
            Message = message;
        }

        public void SetOperation(ResultStatus status, string message)
        {
            Status = status;
            Message = message;
        }

        public void SetOperation(ResultStatus status, string message, string returnUrl)
        {
            Status = status;
            Message = message;
            ReturnUrl = returnUrl;
        }

        /// <summary>
        /// Copies status, message and return URL from a result with any class payload. The payload
        /// is copied only when U is exactly T, for example string into string; otherwise AppendData
        /// is left as it was. ErrorData is never copied. Casting through object is needed because T
        /// and U cannot be converted directly.
        /// </summary>
        public void SetOperation<U>(OperationResult<U> oper) where U : class
        {
            Status = oper.Status;
            Message = oper.Message;
            ReturnUrl = oper.ReturnUrl;
            if (typeof(T) == typeof(U))
            {
                AppendData = (T)(object)oper.AppendData;
            }
        }
    }

    public enum ResultStatus
    {
        Success = 1, Failure = 2, Exception = 4, Unknown = 8
    }

    public class OperationResult : OperationResult<string>
    {
        public OperationResult() : base() { }
        /// <summary>
        /// Message becomes an empty string, whereas the generic single-argument constructor leaves
        /// it null.
        /// </summary>
        public OperationResult(ResultStatus status) : base(status, "") { }
        /// <summary>
        /// AppendData becomes an empty string rather than null.
        /// </summary>
        public OperationResult(ResultStatus status, string message) : base(status, message, "") { }
        /// <summary>
        /// AppendData stays null here, and ReturnUrl is set both by the base constructor and by the
        /// body.
        /// </summary>
        public OperationResult(ResultStatus status, string message, string returnUrl) : base(status, message, null, returnUrl) { ReturnUrl = returnUrl; }

        /// <summary>
        /// This override and those that follow only forward to the base property.
        /// </summary>
        public override string ReturnUrl
        {
            get
            {
                return base.ReturnUrl;
            }

            set
            {
                base.ReturnUrl = value;
            }
        }

        public override ResultStatus Status
        {
            get
            {
                return base.Status;
            }

            set
            {
                base.Status = value;
            }
        }

        public override string AppendData
        {
            get
            {
                return base.AppendData;
            }

            set
            {
                base.AppendData = value;
            }
        }

        /// <summary>
        /// The override carries its own XmlAttribute, matching the base declaration of Message.
        /// </summary>
        [XmlAttribute]
        public override string Message
        {
            get
            {
                return base.Message;
            }

            set
            {
                base.Message = value;
            }
        }

        public override object ErrorData
        {
            get
            {
                return base.ErrorData;
            }

            set
            {
                base.ErrorData = value;
            }
        }
    }
}
