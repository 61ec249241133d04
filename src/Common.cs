/*
 * Static helpers shared across the client: a singleton handle to the scene's Common component,
 * random numeric IDs drawn from a cryptographic generator, name-based searches of the Transform
 * hierarchy, and formatting of numbers, bet states and second counts into display strings. Awake
 * stores the instance and seeds Unity's Random. The static helpers never touch that instance, so
 * they can be used before any Awake runs. FindTransform walks a path of names, trying direct
 * children first and falling back to a depth-first search below the current node.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TaldaLor.Protocol;
using CYDARIA.Packet;

public class Common : MonoBehaviour
{
    static Common common;

    /// <summary>
    /// Created once when the class is first used and shared by every SecureRange call.
    /// </summary>
    static readonly System.Security.Cryptography.RandomNumberGenerator secureRandom = System.Security.Cryptography.RandomNumberGenerator.Create();

    public static Common instance
    {
        get { return common; }
    }

    private void Init()
    {
    }

    private void Awake()
    {
        common = this;

        // Seeds UnityEngine.Random from the clock; the unchecked cast keeps only the low 32 bits
        // of the 64-bit tick count.
        Random.InitState((int)System.DateTime.Now.Ticks);
    }

    /// <summary>
    /// Reads four random bytes as an unsigned integer and reduces it modulo the range width, giving
    /// a value in [min, max). max must exceed min, because an equal pair divides by zero. For
    /// example, SecureRange(1, 10) is 1 + value % 9, which is a digit from 1 to 9.
    /// </summary>
    static int SecureRange(int min, int max)
    {
        byte[] buffer = new byte[4];
        secureRandom.GetBytes(buffer);
        uint value = System.BitConverter.ToUInt32(buffer, 0);

        return (int)(min + value % (uint)(max - min));
    }

    /// <summary>
    /// Builds a string of len decimal digits. The first digit comes from 1 to 9, so the string
    /// never starts with 0. With len 3 the result lies between 100 and 999, and len 0 returns an
    /// empty string.
    /// </summary>
    public static string GenerateRandomId(int len = 32)
    {
        string r = string.Empty;

        for (int i = 0; i < len; ++i)
        {
            if (i == 0)
            {
                r += SecureRange(1, 10).ToString();
            }
            else
            {
                r += SecureRange(0, 10).ToString();
            }
        }

        return r;
    }

    /// <summary>
    /// Depth-first, pre-order search for the first node named name. root is excluded from matching,
    /// so a starting node whose own name matches is passed over and the search continues into its
    /// children.
    /// </summary>
    static Transform FindTransformDontRoot(Transform root, Transform target, string name)
    {
        if (target == null)
        {
            return null;
        }

        if (target.name == name && root != target)
        {
            return target;
        }

        for (int i = 0; i < target.childCount; ++i)
        {
            Transform next = FindTransformDontRoot(root, target.GetChild(i), name);

            if (next != null)
                return next;
        }

        return null;
    }

    /// <summary>
    /// Treats name as a path. Each step takes the first direct child with that name, and otherwise
    /// searches the whole subtree below the current node. Returns null as soon as a step finds
    /// nothing, and returns target unchanged when no names are given.
    /// </summary>
    public static Transform FindTransform(Transform target, params string[] name)
    {
        Transform child = target;

        bool isFind = false;
        for (int index = 0; index < name.Length; ++index)
        {
            isFind = false;
            for (int j = 0; j < child.childCount; ++j)
            {
                if (child.GetChild(j).name == name[index])
                {
                    child = child.GetChild(j);
                    isFind = true;
                    break;
                }
            }

            if (!isFind)
            {
                // Passing child as root keeps the current node from matching itself when its name
                // equals this step's name.
                child = FindTransformDontRoot(child, child, name[index]);
                if (child == null)
                    break;
            }            
        }

        return child;
    }

    public static string ConvertCommaNumber(string svalue)
    {
        // Throws when long.Parse cannot read svalue.
        long value = long.Parse(svalue);

        // The "#,#" pattern renders zero as an empty string, so zero is returned explicitly.
        if (value == 0)
        {
            return "0";
        }

        // Groups thousands with the current culture's separator; 1234567 becomes 1,234,567.
        return value.ToString("#,#");
    }

    public static string ConvertCommaNumber(long value)
    {
        if (value == 0)
        {
            return "0";
        }

        return value.ToString("#,#");
    }

    public static string ConvertCommaNumber(double value)
    {
        if (value == 0)
        {
            return "0";
        }

        // Keeps at most one decimal digit: 1234.56 becomes 1,234.6, and 1234.0 becomes 1,234.
        return value.ToString("#,0.#");
    }    

    /// <summary>
    /// Maps a BET_STATE value to its short label; NOT_BET and any value not listed give an empty
    /// string.
    /// </summary>
    public static string GetBetStateString(int betState)
    {
        switch (betState)
        {
            case (int)BET_STATE.BET_STATE_NOT_BET:
                return string.Empty;

            case (int)BET_STATE.BET_STATE_FOLD:
                return "FOLD";

            case (int)BET_STATE.BET_STATE_CHECK:
                return "CHECK";

            case (int)BET_STATE.BET_STATE_BET:
                return "BET";

            case (int)BET_STATE.BET_STATE_CALL:
                return "CALL";

            case (int)BET_STATE.BET_STATE_RAISE:
                return "RAISE";

            case (int)BET_STATE.BET_STATE_ALLIN:
                return "ALLIN";

            case (int)BET_STATE.BET_STATE_SMALL_BLIND:
                return "SB";

            case (int)BET_STATE.BET_STATE_BIG_BLIND:
                return "BB";
        }

        return string.Empty;
    }

    /// <summary>
    /// Formats a second count as hh:mm:ss, padding each part to two digits. For 3725, hour is 1,
    /// min is 62 - 60 = 2 and sec is 5, giving 01:02:05. Hours do not wrap at 24, so 90000 gives
    /// 25:00:00.
    /// </summary>
    public static string ConvertSecToTimeString(ulong lTime, string format = "")
    {
        if (lTime < 0)
        {
            lTime = 0;
        }

        int hour = (int)(lTime / (60 * 60));
        int min = (int)(lTime / 60) - (hour * 60);
        int sec = (int)(lTime % 60);

        string shour = string.Empty;
        string smin = string.Empty;
        string ssec = string.Empty;

        if (hour >= 10)
        {
            shour = hour.ToString();
        }
        else
        {
            shour = "0" + hour.ToString();
        }

        if (min >= 10)
        {
            smin = min.ToString();
        }
        else
        {
            smin = "0" + min.ToString();
        }

        if (sec >= 10)
        {
            ssec = sec.ToString();
        }
        else
        {
            ssec = "0" + sec.ToString();
        }

        return shour + ":" + smin + ":" + ssec;
    }
}
