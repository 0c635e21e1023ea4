/*
 * Builds identifiers and hashes. Generate packs a seconds timestamp, a district, a platform and a
 * rolling counter into one ulong. The string and long generators fill hex digits from
 * System.Random or UnityEngine.Random. The instance-id variants bind an id to a Unity instance id
 * and replace it only when it no longer matches. The counter and the StringBuilder are static and
 * shared by all calls, so each builder-based method resets the builder before use. The GetHashCode
 * methods compute a base-31 rolling hash over characters.
 */
namespace pure.utils.mathTools
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using UnityEngine;
using System.Collections;

    /// <summary>
    /// C#UID生成工具
    /// </summary>
    public static class GUID
    {
        /// <summary>
        /// 时间戳掩码
        /// </summary>
        private const ulong C_MARK_TIME_STAMP = 0x0FFFFFFFF0000000;

        /// <summary>
        /// 区掩码<br />
        /// 11111111111100000000000000000000
        /// </summary>
        private const ulong C_MARK_DISTRICT = 0XFFF00000;

        /// <summary>
        /// 平台掩码<br />
        /// 00000000000011111111000000000000
        /// </summary>
        private const ulong C_MARK_PLAT = 0X0FF000;

        /// <summary>
        /// 基数掩码<br />
        /// 00000000000000000000111111111111
        /// </summary>
        private const ulong C_MARK_BASE = 0X0FFF;

        /// <summary>
        /// Only the low 12 bits of this counter reach the id, so the base field repeats every 4096
        /// calls.
        /// </summary>
        private static uint c_base_id = 0;

        /// <summary>
        /// Index 0..15 maps to one uppercase hex digit.
        /// </summary>
        private static readonly string[] Seeds = new string[] { 
            "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F"
        };
        /// <summary>
        /// Shared by GenerateString128 and GeneratString64HashByInstanceId; each resets Length to 0
        /// and returns a new string before the builder is used again.
        /// </summary>
        private static readonly System.Text.StringBuilder builder = new StringBuilder();
        /// <summary>
        /// 生成UID方法
        /// </summary>
        /// <returns>UID，ulong类型</returns>
        public static ulong Generate()
        {
            // District and platform are both fixed at 1.
            return Generate(1, 1);
        }

        /// <summary>
        /// 生成UID方法
        /// </summary>
        /// <param name="district">分区id</param>
        /// <param name="platform">平台id</param>
        /// <returns>UID，ulong类型</returns>
        public static ulong Generate(uint district, uint platform)
        {
            System.DateTime initTime = new DateTime(1970, 1, 1);
            // Seconds since 1970 on the local clock are shifted up 32 bits, and the mask keeps
            // bits 32-59, which are the low 28 bits of the seconds. District keeps its low 12 bits
            // at bits 20-31, platform its low 8 bits at 12-19, and the counter its low 12 bits at
            // 0-11. For example, district 1, platform 1 and counter 5 give a low word of
            // 0x00101005.
            var result = (ulong)(System.DateTime.Now - initTime).TotalSeconds << 32 & C_MARK_TIME_STAMP
                            | district << 20 & C_MARK_DISTRICT
                            | platform << 12 & C_MARK_PLAT
                            | (c_base_id & C_MARK_BASE);

            // The counter advances only after the current value has been packed in.
            c_base_id++;
            return result;
        }

        public static string GeneratHash64()
        {
            // Uppercase hex with no zero padding.
            return Generate().ToString("X");
        }

        public static string GenerateString128()
        {
            builder.Length = 0;
            // 32 random hex digits with a dash before index 8, 16 and 24, giving a 35-character
            // string in four groups of 8.
            for (int i = 0; i < 32; i++)
            {
                int s = random.Next(0, 16);
                if (i != 0 && i % 8 == 0)
                {
                    builder.Append("-");
                }
                builder.Append(Seeds[s]);
            }
            return builder.ToString();
        }

        private static System.Random random = new System.Random();
        public static long GenerateInt64()
        {
            long id = 0;
            for (int i = 0; i < 16; i++)
            {
                // Nibble i lands at bits 4i to 4i+3. The 16 nibbles cover all 64 bits, so a top
                // nibble of 8 or more makes the result negative.
                var step = (long)random.Next(0, 16) << (i * 4);
                id = id | step;
            }
            return id;
        }

        /// <summary>
        /// generate GUID from instance ID
        /// </summary>
        /// <param name="instanceID"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool GenerateHash64ByInstanceId(int instanceID, ref string id)
        {
            // A negative instance id formats as 8 two's-complement hex digits.
            string instance_hstr = instanceID.ToString("X");

            if (!string.IsNullOrEmpty(id))
            {
                // An id that already ends with this instance's hex is kept, and false tells the
                // caller nothing changed.
                if (id.EndsWith(instance_hstr))
                {
                    return false;
                }
            }
            // A null, empty or non-matching id is replaced, and true is returned.
            id = GeneratString64HashByInstanceId(instanceID);
            return true;
        }
        /// <summary>
        /// generate string GUID from instance ID
        /// </summary>
        /// <param name="instanceID"></param>
        /// <returns></returns>
        public static string GeneratString64HashByInstanceId(int instanceID)
        {
            builder.Length = 0;
            string eid_str = instanceID.ToString("X");
            for (int i = 0; i < 8; i++)
            {
                // UnityEngine.Random.Range with int bounds excludes the maximum, so s is 0..15.
                int s = UnityEngine.Random.Range(0, 16);
                builder.Append(Seeds[s]);
            }
            builder.Append("-");
            // For example, instance id 255 gives eight random digits, then "-FF".
            builder.Append(eid_str);
            return builder.ToString();
        }

        /// <summary>
        /// generate long GUID from instance ID
        /// </summary>
        /// <param name="instanceId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool GenerateHash64ByInstanceId(int instanceId, ref long id)
        {
            // The id is kept (false) only when its low 32 bits equal the instance id and its high
            // 32 bits are neither all zero nor all ones. Otherwise a new id is built and true is
            // returned.
            int instance_mask = instanceId;
            /// 和intance id 的掩码
            ulong id_Low = (ulong)(0X00000000FFFFFFFF & id);
            /// 和intance id 的掩码
            ulong id_HIGH = (ulong)(4294967295L << 32 & id);
            /// 当前的掩码和值
            if ((uint)instance_mask == id_Low && id_HIGH != 0 && id_HIGH != 0xFFFFFFFF00000000)
            {
                return false;
            }
            id = GenerateLong64ByIntanceId(instanceId);
            return true;
        }

        private const ulong LOW_MASK = 4294967295;
        private const ulong HIGH_MASK = 18446744069414584320;
        /// <summary>
        /// generate long GUID from instance ID
        /// </summary>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static long GenerateLong64ByIntanceId(int instanceId)
        {

            ulong __low = 0;
            for (int i = 0; i < 8; i++)
            {
                // Eight random nibbles fill 32 bits, which become the high half below.
                var step = ((ulong)UnityEngine.Random.Range(0, 16)) << (i * 4);
                __low = __low | step;
            }
            var instance_mask = (uint)instanceId;
            // The high half is random, and the low half is the instance id read as uint. The uint
            // is zero-extended, so -2 becomes 0x00000000FFFFFFFE before the OR.
            return ((long)__low << 32 & unchecked((long)0xFFFFFFFF00000000)) | instance_mask;
        }

        public static long GetHashCode64(string str)
        {
            // Base-31 rolling hash that wraps on overflow; for example, "ab" gives 97*31+98 =
            // 3105. str must not be null, since its Length is read.
            long hashcode = 0;
            for (int i = 0; i < str.Length; i++)
                hashcode = (hashcode * 31) + str[i];
            return hashcode;
        }

        /// <summary>
        /// getting a string's hashcde.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetHashCode(string str)
        {
            // Same base-31 hash in 32 bits, with wrap-around on overflow.
            int hashcode = 0;
            for (int i = 0; i < str.Length; i++)
                hashcode = (hashcode * 31) + str[i];
            return hashcode;
        }
 
        /// <summary>
        /// getting combin hash from collection
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static int GetHashCode(ICollection<string> list)
        {
            // The hash continues across strings with no separator, so ["ab","c"] and ["a","bc"]
            // give the same value. The result also depends on the collection's enumeration order.
            int hashcode = 0;
            foreach (var s in list)
            {
                for (int i = 0; i < s.Length; i++)
                    hashcode = (hashcode * 31) + s[i];
            }
            return hashcode;
        }

    }
}
