/*
 * Packs a shogi position into a 256-bit key and unpacks it again. SetPosition writes bits least
 * significant first through a bit-stream cursor over a 32-byte bit array: one turn bit, each
 * king's square, a variable-length code for every non-king square, then a code plus a colour bit
 * for each piece in hand. GetPosition reads the same fields back in the same order, matching
 * accumulated bits against the lookup tables. Bits are only ever set and never cleared, so the
 * array must be zeroed before it is written. Equality and hashing compare bytes, so the packed
 * array can serve as a dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShogiLib
{
    public class Board256
    {

        /// <summary>
        /// Holds the packed bits. SetPosition overwrites them and GetPosition only reads them.
        /// </summary>
        private Board256BitArray bitArray = new Board256BitArray();

        public Board256()
        {
        }

        /// <summary>
        /// Copies the bytes, so the new board does not share storage with obj.
        /// </summary>
        public Board256(Board256 obj)
        {
            this.bitArray = new Board256BitArray(obj.bitArray);
        }

        /// <summary>
        /// The byte[] constructor keeps the caller's array rather than copying it, so later writes
        /// through this board show up in data.
        /// </summary>
        public Board256(byte[] data)
        {
            this.bitArray = new Board256BitArray(data);
        }

        public Board256BitArray BitArray
        {
            get { return bitArray; }
        }

        /// <summary>
        /// After SetPosition this is the number of bits used. After GetPosition it is where reading
        /// stopped, normally the end of the array.
        /// </summary>
        public int Offset { get; set; }

        public void SetPosition(SPosition pos)
        {
            // Required because the indexer can only turn bits on. Without it, bits left by an
            // earlier position would merge into this one.
            bitArray.Clear();
            Board256BitStream stream = new Board256BitStream(this.bitArray);
            stream.Write(1, (pos.Turn != PlayerColor.Black)? (uint)1 : (uint)0);

            int c;
            c = pos.SearchPiece(Piece.BOU);
            // SearchPiece gives Square.SquareNum when there is no such king, and two zero bits
            // record that absence.
            if (c == Square.SquareNum)
            {
                stream.Write(2, 0);
            }
            else
            {
                // The low 2 bits hold c/32+1, which is never 0, and the high 5 bits hold c%32. For
                // c=40 the value is (8<<2)+2=34, and the decoder reads 2 and then 8, giving
                // 32+8=40.
                stream.Write(7, (uint)(((c % 32) << 2) + (c / 32 + 1)));
            }
            c = pos.SearchPiece(Piece.WOU);
            if (c == Square.SquareNum)
            {
                stream.Write(2, 0);
            }
            else
            {
                stream.Write(7, (uint)(((c % 32) << 2) + (c / 32 + 1)));
            }

            // Kings are skipped because they are already written above. An empty square costs a
            // single 0 bit.
            foreach (Piece piece in pos.Board)
            {
                if (piece.TypeOf() != PieceType.OU)
                {
                    // Indexed by the piece's byte value.
                    HaffmanCode code = CodeFromPiece[(byte)piece];
                    stream.Write(code.Bits, code.Code);
                }
            }
            // Each hand piece is its type code followed by a colour bit, 0 for Black. For FU,
            // (0b10,2) plus a 0 reads back as the key (0b10,3), BFU, and plus a 1 as (0b110,3),
            // WFU.
            for (int i = (int)PieceType.FU; i <= (int)PieceType.HI; ++i)
            {
                if (pos.BlackHand[i] != 0)
                {
                    HaffmanCode code = CodeFromPieceType[i];
                    for (int j = 0; j < pos.BlackHand[i]; ++j)
                    {
                        stream.Write(code.Bits, code.Code);
                        stream.Write(1, 0);
                    }
                }
            }
            for (int i = (int)PieceType.FU; i <= (int)PieceType.HI; ++i)
            {
                if (pos.WhiteHand[i] != 0)
                {
                    HaffmanCode code = CodeFromPieceType[i];
                    for (int j = 0; j < pos.WhiteHand[i]; ++j)
                    {
                        stream.Write(code.Bits, code.Code);
                        stream.Write(1, 1);
                    }
                }
            }

            Offset = stream.Offset;
        }

        public SPosition GetPosition()
        {
            SPosition pos = new SPosition();
            // Turn is assigned only when the bit is 1, so a 0 leaves whatever turn the new
            // position starts with.
            pos.BoardClear();

            Board256BitStream stream = new Board256BitStream(this.bitArray);

            uint tmp = stream.Read(1);
            if (tmp != 0)
            {
                pos.Turn = PlayerColor.White;
            }

            tmp = stream.Read(2);
            // A zero means no king, and no 5-bit part follows. Otherwise, with tmp=2 and a 5-bit
            // value of 8, the square is 32+8=40.
            if ((tmp & 0x3) != 0)
            {
                int c = ((int)tmp - 1) * 32 + (int)stream.Read(5);
                pos.SetPiece(c, Piece.BOU);
            }
            tmp = stream.Read(2);
            if ((tmp & 0x3) != 0)
            {
                int c = ((int)tmp - 1) * 32 + (int)stream.Read(5);
                pos.SetPiece(c, Piece.WOU);
            }

            HaffmanCode tmpCode = new HaffmanCode(0, 0);
            for (int i = 0; i < Square.SquareNum; ++i)
            {
                // King squares already hold a piece and are skipped, matching SetPosition, which
                // wrote no code for them. That is why the kings must be decoded first.
                if (pos.GetPiece(i) == Piece.NONE)
                {
                    tmpCode.Code = 0;
                    tmpCode.Bits = 0;

                    // Reads one bit at a time, putting the n-th bit read at bit n, until the
                    // (value, length) pair is a key. If the array ends first, the square stays
                    // empty.
                    while (stream.Offset < bitArray.Length)
                    {
                        tmpCode.Code |= stream.Read(1) << tmpCode.Bits;
                        ++tmpCode.Bits;
                        if (BoardPieceFromCode.ContainsKey(tmpCode))
                        {
                            pos.SetPiece(i, BoardPieceFromCode[tmpCode]);
                            break;
                        }
                    }
                }
            }

            // Runs to the end of the array. The zero padding left by Clear never matches, because
            // every hand key has a nonzero value.
            HaffmanCode handCode = new HaffmanCode(0, 0);
            while (stream.Offset < bitArray.Length)
            {
                handCode.Code |= stream.Read(1) << handCode.Bits;
                ++handCode.Bits;
                if (HandPieceFromCode.ContainsKey(handCode))
                {
                    Piece key = HandPieceFromCode[handCode];
                    int idx = key.ToHandIndex();
                    if (key.ColorOf() == PlayerColor.Black)
                    {
                        pos.SetBlackHand(idx, pos.GetBlackHand(idx) + 1);
                    }
                    else
                    {
                        pos.SetWhiteHand(idx, pos.GetWhiteHand(idx) + 1);
                    }
                    // Restarts accumulation for the next hand piece.
                    handCode.Code = 0;
                    handCode.Bits = 0;
                }
            }
            Offset = stream.Offset;

            return pos;
        }

        /// <summary>
        /// Returns the internal array, not a copy.
        /// </summary>
        public byte[] ToArray()
        {
            return bitArray.ToArray();
        }

        public override int GetHashCode()
        {
            return bitArray.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            Board256 board = obj as Board256;
            // The conditional has type object, so this calls Board256BitArray.Equals(object). A
            // bare Board256BitArray with the same bytes therefore also counts as equal.
            return bitArray.Equals(board != null ? board.bitArray : obj);
        }

        /// <summary>
        /// Encodes pos and returns only the packed bits, whose byte-based Equals and GetHashCode
        /// make it usable as a lookup key.
        /// </summary>
        public static Board256BitArray Key(SPosition pos)
        {
            Board256 board = new Board256();
            board.SetPosition(pos);
            return board.bitArray;
        }

        /* Haffman code for position */
        static readonly Dictionary<HaffmanCode, Piece> BoardPieceFromCode = new Dictionary<HaffmanCode, Piece>()
        {
            {new HaffmanCode(0b0, 1), Piece.NONE},
            {new HaffmanCode(0b0001, 4), Piece.BFU},
            {new HaffmanCode(0b000011, 6), Piece.BKY},
            {new HaffmanCode(0b000111, 6), Piece.BKE},
            {new HaffmanCode(0b001011, 6), Piece.BGI},
            {new HaffmanCode(0b001111, 6), Piece.BKI},
            {new HaffmanCode(0b011111, 8), Piece.BKA},
            {new HaffmanCode(0b111111, 8), Piece.BHI},
            {new HaffmanCode(0b0101, 4), Piece.BTO},
            {new HaffmanCode(0b010011, 6), Piece.BNY},
            {new HaffmanCode(0b010111, 6), Piece.BNK},
            {new HaffmanCode(0b011011, 6), Piece.BNG},
            {new HaffmanCode(0b01011111, 8), Piece.BUM},
            {new HaffmanCode(0b01111111, 8), Piece.BRY},
            {new HaffmanCode(0b1001, 4), Piece.WFU},
            {new HaffmanCode(0b100011, 6), Piece.WKY},
            {new HaffmanCode(0b100111, 6), Piece.WKE},
            {new HaffmanCode(0b101011, 6), Piece.WGI},
            {new HaffmanCode(0b101111, 6), Piece.WKI},
            {new HaffmanCode(0b10011111, 8), Piece.WKA},
            {new HaffmanCode(0b10111111, 8), Piece.WHI},
            {new HaffmanCode(0b1101, 4), Piece.WTO},
            {new HaffmanCode(0b110011, 6), Piece.WNY},
            {new HaffmanCode(0b110111, 6), Piece.WNK},
            {new HaffmanCode(0b111011, 6), Piece.WNG},
            {new HaffmanCode(0b11011111, 8), Piece.WUM},
            {new HaffmanCode(0b11111111, 8), Piece.WRY}
        };

        /// <summary>
        /// Keys are the type codes from CodeFromPieceType with the colour bit appended as the
        /// highest bit.
        /// </summary>
        static readonly Dictionary<HaffmanCode, Piece> HandPieceFromCode = new Dictionary<HaffmanCode, Piece>()
        {
            {new HaffmanCode(0b10, 3), Piece.BFU},
            {new HaffmanCode(0b00001, 5), Piece.BKY},
            {new HaffmanCode(0b00011, 5), Piece.BKE},
            {new HaffmanCode(0b00101, 5), Piece.BGI},
            {new HaffmanCode(0b00111, 5), Piece.BKI},
            {new HaffmanCode(0b01111, 7), Piece.BKA},
            {new HaffmanCode(0b11111, 7), Piece.BHI},
            {new HaffmanCode(0b0110, 3), Piece.WFU},
            {new HaffmanCode(0b10001, 5), Piece.WKY},
            {new HaffmanCode(0b10011, 5), Piece.WKE},
            {new HaffmanCode(0b10101, 5), Piece.WGI},
            {new HaffmanCode(0b10111, 5), Piece.WKI},
            {new HaffmanCode(0b1001111, 7), Piece.WKA},
            {new HaffmanCode(0b1011111, 7), Piece.WHI}
        };

        /// <summary>
        /// Indexed by the PieceType integer. The (0,0) entry writes no bits.
        /// </summary>
        static readonly HaffmanCode[] CodeFromPieceType = new HaffmanCode[]
        {
            new HaffmanCode(0, 0),   new HaffmanCode(0b10, 2), new HaffmanCode(0b001, 4), new HaffmanCode(0b0011, 4),
            new HaffmanCode(0b0101, 4),  new HaffmanCode(0b0111, 4), new HaffmanCode(0b01111, 6), new HaffmanCode(0b11111, 6)
        };

        /// <summary>
        /// Indexed by the Piece byte value. Entries of (0,0) write nothing. Each code used must
        /// equal a BoardPieceFromCode key, or GetPosition cannot read it back.
        /// </summary>
        static readonly HaffmanCode[] CodeFromPiece = new HaffmanCode[]
        {
            new HaffmanCode(0b0, 1), new HaffmanCode(0b0001, 4), new HaffmanCode(0b000011, 6), new HaffmanCode(0b000111, 6),
            new HaffmanCode(0b001011, 6), new HaffmanCode(0b001111, 6), new HaffmanCode(0b011111, 8), new HaffmanCode(0b111111, 8),
            new HaffmanCode(0, 0), new HaffmanCode(0b0101, 4), new HaffmanCode(0b010011, 6), new HaffmanCode(0b010111, 6),
            new HaffmanCode(0b011011, 6), new HaffmanCode(0b001111, 6), new HaffmanCode(0b01011111, 8), new HaffmanCode(0b01111111, 8),
            new HaffmanCode(0, 0), new HaffmanCode(0b1001, 4), new HaffmanCode(0b100011, 6), new HaffmanCode(0b100111, 6),
            new HaffmanCode(0b101011, 6), new HaffmanCode(0b101111, 6), new HaffmanCode(0b10011111, 8), new HaffmanCode(0b10111111, 8),
            new HaffmanCode(0, 0), new HaffmanCode(0b1101, 4), new HaffmanCode(0b110011, 6), new HaffmanCode(0b110111, 6),
            new HaffmanCode(0b111011, 6), new HaffmanCode(0b101111, 6), new HaffmanCode(0b11011111, 8), new HaffmanCode(0b11111111, 8)
        };
    }

    /// <summary>
    /// Bit ofs lives in bit ofs%8 of byte ofs/8.
    /// </summary>
    public class Board256BitArray
    {
        private const int Size = 256;
        private const int WordSize = 1;
        private const int WordBits = WordSize * 8;

        /// <summary>
        /// 256/8 = 32 bytes.
        /// </summary>
        private byte[] array = new byte[Size / WordBits];

        public Board256BitArray()
        {
            this.Length = Size;
        }

        public Board256BitArray(Board256BitArray bitarray)
        {
            this.array = new byte[bitarray.array.Length];
            bitarray.array.CopyTo(this.array, 0);
            this.Length = bitarray.Length;
        }

        public Board256BitArray(int size)
        {
            // Rounds up to whole bytes, so size 10 gives 2 bytes.
            this.array = new byte[(size + WordBits - 1) / WordBits];
            this.Length = size;
        }

        public Board256BitArray(byte[] data)
        {
            // Stores the reference without copying and takes 8 bits per byte as the length.
            this.array = data;
            this.Length = data.Length * 8;
        }

        /// <summary>
        /// Only bounds the decoding loops and Seek. Equals ignores it.
        /// </summary>
        public int Length { get; set; }

        public uint this[int ofs]
        {
            get
            {
                // For ofs=10 this tests byte 1 with mask 0x04.
                return ((this.array[ofs / WordBits] & (1 << (ofs % WordBits))) != 0) ? (uint)1 : 0;
            }
            set
            {
                // A zero value leaves the bit unchanged, so this can set bits but never clear
                // them.
                if (value != 0)
                {
                    this.array[ofs / WordBits] |= (byte)(1 << (ofs % WordBits));
                }
            }
        }

        public void Clear()
        {
            Array.Clear(this.array, 0, this.array.Length);
        }

        /// <summary>
        /// Bit i of the result comes from bit ofs+i, so bits must be at most 32. For bits 10 and 11
        /// set, Get(10,2) returns 3.
        /// </summary>
        public uint Get(int ofs, int bits)
        {
            uint tmp = 0;
            for (int i = 0; i < bits; ++i)
            {
                tmp |= (this[i + ofs] << i);
            }
            return tmp;
        }

        public void Set(int ofs, int bits, uint value)
        {
            for (int i = 0; i < bits; ++i)
            {
                // Passes the masked bit, which is nonzero exactly when bit i of value is 1.
                this[i + ofs] = (value & (1u << i));
            }
        }

        public byte[] ToArray()
        {
            return this.array;
        }

        public override int GetHashCode()
        {
            // Sums the byte hash codes. Equal arrays hash alike, and byte order does not affect
            // the sum.
            int tmp = 0;
            foreach (byte w in this.array)
            {
                tmp += w.GetHashCode();
            }
            return tmp;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Board256BitArray);
        }

        public bool Equals(Board256BitArray obj)
        {
            if (obj == null)
            {
                return false;
            }
            // Compares array lengths and contents only.
            return this.array.SequenceEqual(obj.array);
        }
    }

    /// <summary>
    /// Forward cursor starting at bit 0. Read and Write advance by the bit count with no bounds
    /// check, so going past the byte array throws IndexOutOfRangeException.
    /// </summary>
    public class Board256BitStream
    {
        private int offset;
        private Board256BitArray array;

        public int Offset
        {
            get { return this.offset; }
        }

        public Board256BitStream(Board256BitArray array)
        {
            this.array = array;
        }

        public uint Read(int bits)
        {
            uint tmp = this.array.Get(this.offset, bits);
            this.offset += bits;
            return tmp;
        }

        public void Write(int bits, uint value)
        {
            this.array.Set(this.offset, bits, value);
            this.offset += bits;
        }

        public int Seek(int ofs)
        {
            if (ofs >= this.array.Length)
            {
                // Clamps to the last bit, Length-1.
                this.offset = this.array.Length - 1;
            }
            else
            {
                this.offset = ofs;
            }
            return this.offset;
        }

    }

    /// <summary>
    /// Used as a dictionary key. The default struct equality compares both fields, so (0,1) and
    /// (0,0) are different keys. The first bit read is held in bit 0.
    /// </summary>
    public struct HaffmanCode
    {
        public uint Code;
        public int Bits;

        public HaffmanCode(uint code, int bits)
        {
            this.Code = code;
            this.Bits = bits;
        }
    }
}
