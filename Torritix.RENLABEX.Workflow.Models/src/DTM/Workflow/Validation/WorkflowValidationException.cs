using Torritix.DTM.Workflow;

namespace Torritix.DTM.Workflow.Validation;

//
// Summary:
//     The exception that is thrown by Workflow during a validation.
[Serializable]
public class WorkflowValidationException : WorkflowConfigurationException
{
    //
    // Summary:
    //     Initializes a new instance of the System.Exception class.
    public WorkflowValidationException()
    {
    }

    //
    // Summary:
    //     Initializes a new instance of the System.Exception class with a specified error
    //     message.
    //
    // Parameters:
    //   message:
    //     The message that describes the error.
    public WorkflowValidationException(string? message) : base(message)
    {
    }

    //
    // Summary:
    //     Initializes a new instance of the System.Exception class with a reference to
    //     the inner exception that is the cause of this exception.
    //
    // Parameters:
    //   inner:
    //     The exception that is the cause of the current exception, or a null reference
    //     (Nothing in Visual Basic) if no inner exception is specified.
    public WorkflowValidationException(Exception? inner) : base(inner)
    {
    }

    //
    // Summary:
    //     Initializes a new instance of the System.Exception class with a specified error
    //     message and a reference to the inner exception that is the cause of this exception.
    //
    // Parameters:
    //   message:
    //     The message that describes the error.
    //
    //   inner:
    //     The exception that is the cause of the current exception, or a null reference
    //     (Nothing in Visual Basic) if no inner exception is specified.
    public WorkflowValidationException(string? message, Exception? inner) : base(message, inner)
    {
    }
}
