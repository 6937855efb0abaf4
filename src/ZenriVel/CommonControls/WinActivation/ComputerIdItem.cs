using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ZenriVel.DotNetShared;

namespace ZenriVel.CommonControls.WinActivation
{
     /// <summary>
     /// The ComputerIdItem class is a single component of a 
     /// ComputerId. See the ComputerId class for a description
     /// of how ComputerId components are used.
     /// </summary>
    [Obfuscation(Feature = "preset(maximum)", Exclude = false)]
    public class ComputerIdItem
    {

        private readonly int _byteSize;
        private readonly double _matchWeight;

        private readonly int _bitLength;
        private readonly bool _missingIsMatch;

        private bool _available;
        private readonly byte[] _value;
        public ComputerIdItem(int bitLength, double matchWeight, 
                              bool missingIsMatch)
        {
            _bitLength = bitLength;
            _matchWeight = matchWeight;
            _missingIsMatch = missingIsMatch;
            int n = bitLength / 8;
            if(( bitLength %8) > 0)
            {
                n++;
            }
            _byteSize = n;
            _value = new byte[_byteSize];
            Available = false;
        }

        public int BitLength
        {
            get { return _bitLength; }
        }

        ///<summary>
        ///     Missing values are treated differently depending on
        ///     whether both, one or neither copies of ComputerIdItem
        ///     is missing.
        ///
        ///     If both values are missing and both items have
        ///     MissingIsMatch == true, the values are considered a match.
        ///     If both values are missing otherwise, half of the weight
        ///     is added to both the possible and the matched points.
        ///
        ///     If only one of the values is missing and both items
        ///     have MissingIsMatch == true, the weight is considered
        ///     a match. Otherwise the weight is added to the possible
        ///     points with no match recorded.
        ///
        /// </summary>
        public bool MissingIsMatch
        {
            get { return _missingIsMatch; }
        }

        //Used to indicate that the component is available to
        //be included in computations in ComputerId.  If a computer
        //failed to retrieve a component for any reason,
        //this value will be false, otherwise it will be true and
        //the components will be used in ComputerId calcuatuions
        //and the total points they are weight are added to the
        //possiblePoints in the CalculateMatch method. If they contribute
        //to a match with another ComputerId, the match points are
        //added to matchPoints as well.
        public bool Available
        {
            get { return _available; }
            private set {  _available = value; }
        }

        //The stored value.
        public byte[] Value
        {
            get { return _value; }
        }
 
        /// <summary>
        /// Adds the weight this item contributes to possiblePoints and,
        /// where this item and other match, to matchPoints.
        /// </summary>
        public void CalculateMatch(ComputerIdItem other, ref double matchPoints, ref double possiblePoints)
        {

            if(other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            if(this.BitLength != other.BitLength)
            {
                throw new InvalidOperationException("BitLengths must match!");
            }
 
            if(Available)
            {
                possiblePoints += _matchWeight;
                if(other.Available)
                {
                    if(Enumerable.SequenceEqual(this.Value, other.Value))
                    {
                        matchPoints += _matchWeight;
                    }
                }
                else
                {
                    if(MissingIsMatch && other.MissingIsMatch)
                    {
                        matchPoints += _matchWeight;
                    }
                }
            }
            else
            {
                if(MissingIsMatch && other.MissingIsMatch)
                {
                    possiblePoints += _matchWeight;
                    matchPoints += _matchWeight;
                }
                else
                {
                    if(other.Available)
                    {
                        possiblePoints += _matchWeight;
                    }
                    else
                    {
                        double missingWeight = _matchWeight / 2;
                        matchPoints += missingWeight;
                        possiblePoints += missingWeight;
                    }
                }
            }
        }

        public void Clear()
        {
            Available = false;
            Array.Clear(Value, 0, Value.Length);
        }

        /// <summary>
        /// Sets the value of this object by parsing a hex string
        /// retrieved by the ToString method.
        /// </summary>
        public void FromString(string idString)
        {
            Clear();

            byte[] data = TextUtils.HexStringToByteArray(idString);
            if(data.Length != (_byteSize + 2))
            {
                throw new ArgumentException("id string is not the correct length!", nameof(idString));
            }
            int bitLength = (int)data[0];
            byte available = data[1];
            if(bitLength != BitLength)
            {
                throw new ArgumentException("ID String is not expected bit length!", nameof(idString));
            }
            if(available == 1)
            {
                Available = true;
                Array.Copy(data, 2, Value, 0, _byteSize);
            }
            else if(available != 0)
            {
                throw new ArgumentException("ID String has invalid available value!", nameof(idString));
            }

        }


        
        /// <summary>
        /// This method can be used to retrieve a dataset used in ComputerId.
        /// The bit string can be combined with others to retrieve the raw
        /// bits of a ComputerId as a bytes.
        /// 
        /// The bit structure of componentId instances is as follows:
        /// 
        ///     *****************************
        ///     <available bit><value bits>
        ///     where
        ///     if Available is true then
        ///        <available bit> = 1
        ///     else
        ///        <available bit> = 0
        ///
        ///      and
        ///     <value bits> are the bits read from <Value> binary fields
        ///     *****************************
        /// or if Available == false
        ///     <available bit> + <BitLength fields of 0>
        /// 
        /// 
        /// </summary>
        /// <param name="buffer">
        /// byte array that contains bits. The data begins at 
        /// <bitOffset>. The size of this array must be at least
        /// the number of bytes in 
        /// (<bitOffset> + 1 + BitLength) / 8 + 1
        /// </param>
        public void FromRawBits(byte[] buffer, ref int bitOffset)
        {
            Clear();

            int bufferLength = ((bitOffset + 1 + BitLength) / 8) + 1;
            if(buffer.Length < bufferLength)
            {
                throw new InvalidOperationException("Buffer is too short to contain data!");
            }

            int byteIndex = bitOffset / 8;
            int idOffset = bitOffset % 8;
            byte b = buffer[byteIndex];

            int shift = 8 - (idOffset + 1);
            int mask = 1 << shift;

            if((b & mask) > 0)
            {
                Available = true;
            }

            bitOffset += 1;
            byteIndex = bitOffset / 8;
            idOffset = bitOffset % 8;

            if(Available)
            {
                int extraBits = (8 * _byteSize) - BitLength;
                for(int i = 0; i < BitLength; i++)
                {
                    int j = i;
                    int byteOffset = j / 8;
                    if(byteOffset == (_byteSize - 1))
                    {
                        j += extraBits;
                    }
                    int storeOffset = j % 8;

                    shift = 8 - (idOffset + 1);
                    mask = 1 << shift;

                    if((buffer[byteIndex] & mask) > 0)
                    {
                        shift = 8 - (storeOffset + 1);
                        mask = 1 << shift;
                        Value[byteOffset] = (byte)(Value[byteOffset] | mask);
                    }

                    bitOffset += 1;
                    byteIndex = bitOffset / 8;
                    idOffset = bitOffset % 8;
                }
            }
            else
            {
                bitOffset += BitLength;
            }
        }

        /// <summary>
        /// Stores a hash of string that is represented by the bit-length.
        /// 
        /// The hash is computed by reading bit by bit from data
        /// and adding the value every nth bit (where n depends on
        /// BitLength) to one of the <_byteSize> bytes.
        /// 
        /// Before adding each bit, the value to add is multiplied by 2, 
        /// if it reaches 256, another byte is needed to hold the value,
        /// so we increment the target byte and add the hash value to it.
        /// The value to add starts at 1, so the build byte's range is
        /// 1<= value <= 256, so when we reach that point we need to
        /// increment the target byte and reset the value to 1.
        /// </summary>
        public void Store(byte[] data)
        {
            if(BitLength < 1)
            {
                throw new InvalidOperationException("Bit length cannot be 0.");
            }

            if(data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if(data.Length < 1)
            {
                throw new ArgumentException("data has length of 0.", nameof(data));
            }

            Clear();

            byte[] hash;
            using (SHA256 sha256Hash = SHA256.Create())
            {
                hash = sha256Hash.ComputeHash(data); //256 bits
            }

            if(hash == null || hash.Length == 0)
            {
                throw new InvalidOperationException("Could not get SHA 256 hash value for data.");
            }

            int hashBitSize = 8 * hash.Length;
            //Eliminates some patterns...
            int skipValue = (hashBitSize == 37) ? 7 : 37;
            int hashOffset = 0;
            int byteOffset = 0;
            int valueToAdd = 1;
            for(int i = 0; i < BitLength; i++)
            {
                int byteIndex = hashOffset / 8;
                int bitOffset = hashOffset % 8;
                int shift = 8 - (bitOffset + 1);
                int mask = 1 << shift;

                if((hash[byteIndex] & mask) > 0)
                {
                    Value[byteOffset] = (byte)(Value[byteOffset] + valueToAdd);
                }

                hashOffset += skipValue;
                while(hashOffset >= hashBitSize)
                {
                    hashOffset -= hashBitSize;
                }

                valueToAdd *= 2;
                if((valueToAdd == 256))
                {
                    byteOffset += 1;
                    valueToAdd = 1;
                }
            }

            Available = true;

        }

        public void Store(string data)
        {
            Store(Encoding.Unicode.GetBytes(data));
        }

        /// <summary>
        /// Appends the bit values to buffer using the algorithm
        /// defined in FromRawBits.
        /// </summary>
        public void ToRawBits(List<byte> buffer, ref int bitOffset)
        {
            int bufferLength = ((bitOffset + 1 + BitLength) / 8) + 1;
            if(bufferLength > buffer.Count)
            {
                int addCount = bufferLength - buffer.Count;
                buffer.AddRange(Enumerable.Repeat((byte)0, addCount));
            }

            int byteIndex = bitOffset / 8;
            int idOffset = bitOffset % 8;

            int shift = 8 - (idOffset + 1);
            int mask = 1 << shift;
            if(Available)
            {
                buffer[byteIndex] |= (byte)(mask);
            }
            else
            {
                mask = ~mask;
                buffer[byteIndex] &= (byte)mask;
            }

            bitOffset += 1;
            byteIndex = bitOffset / 8;
            idOffset = bitOffset % 8;

            int extraBits = (8 * _byteSize) - BitLength;

            for(int i = 0; i < BitLength; i++)
            {
                int j = i;
                int byteOffset = j / 8;
                if(byteOffset == (_byteSize - 1))
                {
                    j += extraBits;
                }
                int bitValueOffset = j % 8;

                shift = 8 - (bitValueOffset + 1);
                mask = 1 << shift;

                if((Value[byteOffset] & mask) > 0)
                {
                    shift = 8 - (idOffset + 1);
                    mask = 1 << shift;
                    buffer[byteIndex] |= (byte)mask;
                }
                else
                {
                    shift = 8 - (idOffset + 1);
                    mask = 1 << shift;
                    mask = ~mask;
                    buffer[byteIndex] &= (byte)mask;
                }

                bitOffset += 1;
                byteIndex = bitOffset / 8;
                idOffset = bitOffset % 8;
            }
        }

        /// <summary>
        /// Returns a hex string holding the bit length, the available
        /// flag and the stored value, which FromString can parse.
        /// </summary>
        public override string ToString()
        {
            string answer = BitLength.ToString("X2") + 
                             (Available ? "01" : "00") +
                             TextUtils.ByteArrayToHexString(Value, "", 0, 99999);
            return answer;
        }
    }
}
