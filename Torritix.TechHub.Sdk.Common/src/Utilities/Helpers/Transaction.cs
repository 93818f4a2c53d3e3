/*
 * Wraps a RegisteredObject handle as a value whose equality, hashing and JSON form all come from
 * that handle. Disposing the transaction disposes the handle once.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

[JsonConverter(typeof(TransactionConverter))]
[Serializable]
public class Transaction: IEquatable<Transaction>, IDisposable
{
    public RegisteredObject Ref { get; }

    public Transaction(RegisteredObject reference)
    {
        Ref = reference;
    }


    [SuppressMessage("Design", "MA0046:Use EventHandler<T> to declare events", Justification = "<Pending>")]
    public override bool Equals(object? o)
    {
        // Equal when the two Ref values compare equal with ==; any non-Transaction argument is
        // unequal.
        if (o != null && o is Transaction ro)
            return Ref == ro.Ref;

        return false;
    }


    public bool Equals(Transaction? ro)
    {
        if (ro is null)
            return false;

        return Ref == ro.Ref;
    }


    public override int GetHashCode()
    {
        return Ref.GetHashCode();
    }


    public static bool operator ==(Transaction? lhs, Transaction? rhs)
    {
        // Two nulls are equal; a null and a non-null are not.
        if (lhs is not null)
            return lhs.Equals(rhs);

        //  Is 'rhs' null?
        //
        return rhs is null;
    }


    public static bool operator !=(Transaction? lhs, Transaction? rhs) => !(lhs == rhs);


    /// <summary>
    /// Set once to 1 by Dispose; the int form lets Interlocked.CompareExchange claim disposal
    /// atomically.
    /// </summary>
    volatile int    _disposedValue = 0;             //  0 = false, 1 = true


    //  See https://learn.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose
    //  for information regarding the pattern implemented below.
    //
    ~Transaction()
    {
        Dispose(disposing: false);
    }

    public  void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposedValue != 0)
            return;

        // The finalizer path does nothing, so Ref is released only by an explicit Dispose.
        if (!disposing)
            return;

        //  Ensure that only one thread runs this code.
        //
        if (Interlocked.CompareExchange(ref _disposedValue, 1, 0) == 0)
        {
            // Only the first caller to swap 0 for 1 reaches this cleanup, and any exception from
            // the handle's Dispose is discarded so Dispose does not throw from this step.
            try
            {
                //  Cleanup...
                //
                Ref!.Dispose();                 //  RegisteredObject Dispose().
            }
            catch (Exception)
            {
            }
        }
    }
}
