/*
 * A tagged value that holds a byte, a 16-, 32- or 64-bit integer, a narrow or wide string, or a
 * byte array, with conversions and a binary form. The tag is one byte. Every integer kind shares
 * the Int64 field, both string kinds share one string, and arrays use a byte list, so only the
 * field that matches the tag is meaningful. The getters convert from whatever is stored. Write and
 * Read put the tag first and then the payload in the same per-type order, so the two must stay in
 * step.
 */
using System;
using System.Collections.Generic;



public class CalbeviaVariant
{
    /// <summary>
    /// These numbers are the tag byte that Write emits, so renumbering them changes the binary
    /// form.
    /// </summary>
    public enum VARIANTTYPE
    { 
        NONE = 0,
        BYTE = 1,
        INT16 = 2,
        INT32 = 3 ,
        INT64 = 4,
        ASTRING = 5,
        WSTRING = 6,
        BYTEARRAY = 7

    };

    private byte type;
    private Int64 lval;
    private string sval;
    private List<byte> barray;

    public CalbeviaVariant()
    {
        type = (byte)VARIANTTYPE.NONE;
    }

    public CalbeviaVariant(byte val)
    {
        type = (byte)VARIANTTYPE.BYTE;
        lval = val;
    }

    public CalbeviaVariant(Int16 val)
    {
        type = (byte)VARIANTTYPE.INT16;
        lval = val;
    }

    public CalbeviaVariant(Int32 val)
    {
        type = (byte)VARIANTTYPE.INT32;
        lval = val;
    }

    public CalbeviaVariant(Int64 val)
    {
        type = (byte)VARIANTTYPE.INT64;
        lval = val;
    }

    public CalbeviaVariant(string val, bool bWide)
    {
        type = (byte)(bWide ? VARIANTTYPE.WSTRING : VARIANTTYPE.ASTRING);
        sval = val;
    }

    public CalbeviaVariant(byte[] val)
    {
        type = (byte)VARIANTTYPE.BYTEARRAY;
        // AddRange copies the elements, so later changes to the caller's array do not reach this
        // value.
        barray = new List<byte>();
        barray.AddRange(val);
    }

    public VARIANTTYPE GetVarType()
    {
        return (VARIANTTYPE)type;
    }

    /// <summary>
    /// The numeric getters truncate lval without checking the tag, so 300 read through GetByte
    /// gives 44.
    /// </summary>
    public byte GetByte()
    {
        return (byte)lval;
    }

    public Int16 GetInt16()
    {
        return (Int16)lval;
    }

    public Int32 GetInt32()
    {
        return (Int32)lval;
    }

    public Int64 GetInt64()
    {
        return lval;
    }

    public string GetAString()
    {
        // Wide text is encoded as UTF-8 and decoded as ASCII, so each byte above 0x7F becomes '?':
        // "é" gives "??". Integer kinds and NONE return the number as text, with NONE giving "0".
        // A null string or array yields null.
        if(type == (byte)VARIANTTYPE.ASTRING)
        {
            return sval;
        }
        else if(type == (byte)VARIANTTYPE.WSTRING)
        {
            if (sval != null)
            {
                byte[] barry = System.Text.Encoding.UTF8.GetBytes(sval);
                return new System.Text.ASCIIEncoding().GetString(barry, 0, barry.Length);
            }
        }
        else if(type == (byte)VARIANTTYPE.BYTEARRAY)
        {
            if (barray != null)
            {
                return new System.Text.ASCIIEncoding().GetString(barray.ToArray(), 0, barray.Count);
            }
        }
        else
        {
            return lval.ToString();
        }
        return null;
    }

    public string GetWString()
    {
        // Narrow text goes through ASCII, which turns any non-ASCII character into '?', and is
        // then decoded as UTF-8.
        if (type == (byte)VARIANTTYPE.ASTRING)
        {
            if (sval != null)
            {
                byte[] barry = System.Text.Encoding.ASCII.GetBytes(sval);
                return new System.Text.UTF8Encoding().GetString(barry, 0, barry.Length);
            }
        }
        else if (type == (byte)VARIANTTYPE.WSTRING) 
        {
            return sval;
        }
        else if (type == (byte)VARIANTTYPE.BYTEARRAY)
        {
            if (barray != null)
            {
                return new System.Text.UTF8Encoding().GetString(barray.ToArray(), 0, barray.Count);
            }
        }
        else
        {
            return lval.ToString();
        }
        return null;
    }

    /// <summary>
    /// For an array variant this returns the stored list itself, so edits made through it change
    /// this value.
    /// </summary>
    public List<byte> GetByteList()
    {
        if (type == (byte)VARIANTTYPE.ASTRING)
        {
            if (sval != null)
            {
                return new List<byte>(System.Text.Encoding.ASCII.GetBytes(sval));
            }
        }
        else if (type == (byte)VARIANTTYPE.WSTRING)
        {
            if (sval != null)
            {
                return new List<byte>(System.Text.Encoding.UTF8.GetBytes(sval));
            }
        }
        else if (type == (byte)VARIANTTYPE.BYTEARRAY)
        {
            return barray;
        }
        else
        {
            // Integer kinds and NONE give 8 bytes in machine byte order whatever their width, so a
            // BYTE of 1 still yields 8 bytes.
            return new List<byte>(System.BitConverter.GetBytes(lval));
        }
        return null;
    }

    /// <summary>
    /// Uses the same conversions as GetByteList, but ToArray makes the array case a fresh copy.
    /// </summary>
    public byte[] GetBytes()
    {
        if (type == (byte)VARIANTTYPE.ASTRING)
        {
            if (sval != null)
            {
                return System.Text.Encoding.ASCII.GetBytes(sval);
            }
        }
        else if (type == (byte)VARIANTTYPE.WSTRING)
        {
            if (sval != null)
            {
                return System.Text.Encoding.UTF8.GetBytes(sval);
            }
        }
        else if (type == (byte)VARIANTTYPE.BYTEARRAY)
        {
            return barray.ToArray();
        }
        else
        {
            return System.BitConverter.GetBytes(lval);
        }
        return null;
    }

    public void Write(BraroDor.CalbeviaNetByteBuffer buffer)
    {
        // The tag goes first so Read can decide how to decode the payload; NONE writes only the
        // tag.
        buffer.Push(type);
        switch ((VARIANTTYPE)type)
        {
            case VARIANTTYPE.BYTE:
                buffer.Push((byte)lval);
                break;
            case VARIANTTYPE.INT16:
                buffer.Push((Int16)lval);
                break;
            case VARIANTTYPE.INT32:
                buffer.Push((Int32)lval);
                break;
            case VARIANTTYPE.INT64:
                buffer.Push(lval);
                break;
            case VARIANTTYPE.ASTRING:
                buffer.PushAString(sval);
                break;
            case VARIANTTYPE.WSTRING:
                buffer.PushWString(sval);
                break;
            case VARIANTTYPE.BYTEARRAY:
                buffer.Push(barray.ToArray());
                break;
        }
    }

    public bool Read(BraroDor.CalbeviaNetByteBuffer buffer)
    {
        // Mirrors Write. A tag outside the enum reads only the tag byte, and the method returns
        // true in every case.
        type = buffer.ToByte();
        switch ((VARIANTTYPE)type)
        {
            case VARIANTTYPE.BYTE:
                lval = buffer.ToByte();
                break;
            case VARIANTTYPE.INT16:
                lval = buffer.ToShort();
                break;
            case VARIANTTYPE.INT32:
                lval = buffer.ToInt();
                break;
            case VARIANTTYPE.INT64:
                lval = buffer.ToLong();
                break;
            case VARIANTTYPE.ASTRING:
                sval = buffer.ToAString();
                break;
            case VARIANTTYPE.WSTRING:
                sval = buffer.ToWString();
                break;
            case VARIANTTYPE.BYTEARRAY:
                barray = new List<byte>(buffer.ToByteArray());
                break;
        }

        return true;
    }

}
