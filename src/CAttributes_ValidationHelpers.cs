/*
 * Collects validation error messages and can raise them as an exception. CValidationResult is
 * valid while its error list is empty. CValidatonException reports the result's messages, joined
 * with newlines, as its Message.
 */
using System;
using System.Collections.Generic;
using Welravia.Library.Attributes;
using Welravia.Library.Entities;
using Welravia.Library.Utils;

public class CValidatonException : System.Exception
{
    public CValidationResult ValidationResult { get; set; }

    public CValidatonException(CValidationResult result)
    {
        ValidationResult = result;
    }

    public override string Message
    {
        get
        {
            return this.ValidationResult.ToString();
        }
    }
}

public class CValidationResult
{
    internal CErrors _errors = new CErrors();
    public bool IsValid
    {
        get
        {
            return _errors.Count == 0;
        }
    }

    public CErrors Errors
    {
        get
        {
            return _errors;
        }
    }

    public void AddMessage(string message)
    {
        Errors.Add(new CError(message));
    }

    public void AddMessage(System.Exception exception)
    {
        Errors.Add(new CError(exception));
    }

    public void AddMessage(CError error)
    {
        Errors.Add(error);
    }

    public void AddMessage(CValidationResult validation)
    {
        // Copies each error object of the other result by reference, in order.
        foreach (CError err in validation.Errors)
        {
            AddMessage(err);
        }
    }

    /// <summary>
    /// Errors "A" and "B" give "A\nB", and no errors give an empty string.
    /// </summary>
    public override string ToString()
    {
        string ret = "";
        foreach (var err in _errors)
        {
            if (ret != "")
            {
                ret = ret + "\n";
            }
            ret = ret + err.Message;
        }
        return ret;
    }
}

public class CErrors : System.Collections.Generic.List<CError>
{
}

public class CError
{
    public string Message { get; set; }
    public System.Exception InnerException;

    /// <summary>
    /// Keeps the exception itself as InnerException, and reads exception.Message, so a null
    /// exception throws here.
    /// </summary>
    public CError(System.Exception exception)
    {
        this.Message = exception.Message;
        this.InnerException = exception;
    }

    public CError(string message)
    {
        this.Message = message;
        this.InnerException = null;
    }
}
