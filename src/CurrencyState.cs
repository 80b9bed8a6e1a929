/*
 * Holds the coin and token balances that go into the save. Tokens sit in a ManagedInt and are
 * written and read through the int token property under the "token" key.
 */
using System.Runtime.Serialization;
using System;

[Serializable]
public class CurrencyState : ISerializable
{
    public BigInteger coin = new BigInteger(0);
    [NonSerialized]
    ManagedInt _token = new ManagedInt();
    [NonSerialized]
    public int transientTokenDelta;

    public CurrencyState()
    {

    }

    public CurrencyState(SerializationInfo info, StreamingContext context)
    {
        this.coin = (BigInteger)info.GetValue("coin", typeof(BigInteger));
        // The _token field initializer runs before this body, so the setter has an object to write
        // into.
        this.token = (int)info.GetValue("token", typeof(int));
    }

    public int token {
        get {
            return _token.Get();
        }
        set
        {
            _token.Set(value);
        }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("coin", coin);
        info.AddValue("token", token);
    }
}
