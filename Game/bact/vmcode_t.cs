/*
 * Holds one instruction of the battle-action script VM and converts it to and from a packed byte
 * stream. Lex fills an array of these, its assemble pass rewrites the opcodes, and Compile calls
 * Store on each entry until IsFinishCode is true; Load reads the same layout back. Which payload
 * field is written or read depends first on code (_EXT_CALL) and then on the token in a, so Store
 * and Load must branch identically. GetB reduces whatever payload is present to an int.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using Debug = System.Diagnostics.Debug;
using System.Runtime;

namespace bact
{
    /// <summary>
    /// The meaning of a depends on code. b_i holds the payload for CONST and unknown tokens, and
    /// for _EXT_CALL it holds the EXC_E number instead.
    /// </summary>
    public struct vmcode_t
    {
        public CODE code;           //命令コード
        public TOKEN a;             //命令コードがなにかで中身の意味が変わる
        public int b_i;                //integer
        public float b_f;               //float
        public String b_s;              //string

        /// <summary>
        /// Resets to _END, so an entry that is never filled already counts as a finish code and
        /// stops Compile's output loop.
        /// </summary>
        public void Initialize()
        {
            this.code = CODE._END;
            this.a = TOKEN.IDENT;
            this.b_i = 0;
            this.b_f = 0;
            this.b_s = String.Empty;
        }

        /// <summary>
        /// Reads a 16-bit code, a 16-bit token, then a payload whose size depends on the token; the
        /// layout must match Store exactly.
        /// </summary>
        public void Load(ref BytePtr rawData)
        {
            // Both fields are read as 16 bits, matching Store's Int16 casts, so CODE and TOKEN
            // values, including label numbers kept in a, must fit in Int16.
            this.code = (CODE)rawData.GetInt16();
            this.a = (TOKEN)rawData.GetInt16(); ;

            if (this.code == CODE._EXT_CALL)
            {
                //外部コールはTOKENではなくEXC_Eを保管している
                this.b_i = rawData.GetInt32();
            }
            else
            {
                switch (this.a)
                {
                    case TOKEN.CONST:
                        {
                            this.b_i = rawData.GetInt32();
                            break;
                        }
                    case TOKEN.CONSTF:
                        {
                            this.b_f = rawData.GetFloat();
                            break;
                        }
                    case TOKEN.STRING:
                        {
                            // The stored length counts the trailing zero byte; for "ab" it is 3,
                            // three bytes are read, and only the first two are decoded.
                            int textSize = rawData.GetInt32();
                            byte[] array = new byte[textSize]; //nullの\0を含む
                            for (int i = 0; i < textSize; ++i)
                            {
                                array[i] = rawData.GetByte();
                            }

                            //-1はnullの\0を含めないため
                            //encodingの値はLoaderと要同期
                            this.b_s = System.Text.Encoding.GetEncoding("utf-8").GetString(array, 0, (textSize - 1));
                            break;
                        }
                    default:
                        {
                            this.b_i = rawData.GetInt32();
                            break;
                        }
                }
            }
        }

        public void Store(ref BytePtr rawData)
        {
            // Layout is code (2 bytes), a (2 bytes), then the payload: 4 bytes for an int or
            // float, or for a string a 4-byte length, the UTF-8 bytes and a zero byte. A CONST
            // entry takes 8 bytes and a STRING "ab" takes 2+2+4+2+1 = 11.
            rawData.Set((Int16)this.code);
            rawData.Set((Int16)this.a);

            // For external calls a holds the argument count rather than a token, so the token
            // switch is bypassed and the EXC_E number is written as an int.
            if (this.code == CODE._EXT_CALL)
            {
                //外部コールはTOKENではなくEXC_Eを保管している
                rawData.Set(this.b_i);
            }
            else
            {
                switch (this.a)
                {
                    case TOKEN.CONST:
                        {
                            rawData.Set(this.b_i);
                            break;
                        }
                    case TOKEN.CONSTF:
                        {
                            rawData.Set(this.b_f);
                            break;
                        }
                    case TOKEN.STRING:
                        {
                            //UTF-8でバイト配列にする
                            byte[] array = System.Text.Encoding.UTF8.GetBytes(this.b_s);

                            //配列の長さにnullの\0分の+1しておく
                            int arrayLength = array.Length + 1;
                            rawData.Set(arrayLength);
                            foreach (byte b in array)
                            {
                                rawData.Set(b);
                            }
                            rawData.Set((byte)0);
                            break;
                        }
                    default:
                        {
                            rawData.Set(this.b_i);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// _END is the code assemble makes from the trailing NONE.
        /// </summary>
        public bool IsFinishCode()
        {
            return (this.code == CODE._END);
        }

        //OR演算を行うための値取得を行う
        public int GetB()
        {
            // Float payloads are truncated toward zero (2.9 gives 2, -2.9 gives -2), and a string
            // gives 1 when non-empty and 0 otherwise.
            switch (this.a)
            {
                case TOKEN.CONST:
                    {
                        return this.b_i;
                    }
                case TOKEN.CONSTF:
                    {
                        return (int)this.b_f;
                    }
                case TOKEN.STRING:
                    {
                        return String.IsNullOrEmpty(b_s) == false ? 1 : 0;
                    }
                default:
                    {
                        return this.b_i;
                    }
            }
        }
    }
}
