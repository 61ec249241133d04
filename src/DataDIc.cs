/*
 * Turns the constant arrays below into lookup tables once Init has run. The tables are a list of
 * buy-in ranges per stakes level, a list of CountryVO in array order, and a dictionary of
 * AlertDescription keyed by alert name. Every getter reads those built tables, not the arrays, so
 * a call made before Init finds them empty and either throws on an index or reports not found.
 * Init clears each table before filling it, so calling it twice rebuilds rather than duplicates.
 * The exp curve and hand names are read straight from constants and need no Init.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game's local tables: stakes and buy-ins, countries, experience, hand names and alert texts.
/// Init builds them once at start.
/// </summary>
public static class DataDIc
{
    // Big blind of each of the 13 stakes levels; the small blind is half, and a table takes a
    // buy-in of 20 to 100 big blinds.
    static readonly double[] BIG_BLINDS = { 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
    /// <summary>
    /// Multiplied by a level's big blind: a big blind of 5000 gives a buy-in of 100000 to 500000.
    /// </summary>
    const double BUYIN_MIN_BB = 20;
    const double BUYIN_MAX_BB = 100;

    // Level n starts at EXP_STEP * (n - 1) * n exp: 0, 1000, 3000, 6000, ...
    const ulong EXP_STEP = 500;

    /// <summary>
    /// Indexed by hand ranking, so the order must run from weakest to strongest for GetRankText to
    /// name the right hand.
    /// </summary>
    static readonly string[] RANK_NAMES = { "High Card", "One Pair", "Two Pair", "Three of a Kind", "Straight", "Flush", "Full House", "Four of a Kind", "Straight Flush", "Royal Flush" };

    // ISO 3166-1 code and English name, ordered by name.
    static readonly string[] COUNTRIES =
    {
        "AF Afghanistan", "AX Aland Islands", "AL Albania", "DZ Algeria", "AS American Samoa", "AD Andorra", "AO Angola", "AI Anguilla",
        "AQ Antarctica", "AG Antigua and Barbuda", "AR Argentina", "AM Armenia", "AW Aruba", "AU Australia", "AT Austria", "AZ Azerbaijan",
        "BS Bahamas", "BH Bahrain", "BD Bangladesh", "BB Barbados", "BY Belarus", "BE Belgium", "BZ Belize", "BJ Benin", "BM Bermuda",
        "BT Bhutan", "BO Bolivia", "BQ Bonaire, Sint Eustatius and Saba", "BA Bosnia and Herzegovina", "BW Botswana", "BV Bouvet Island",
        "BR Brazil", "IO British Indian Ocean Territory", "BN Brunei Darussalam", "BG Bulgaria", "BF Burkina Faso", "BI Burundi",
        "CV Cabo Verde", "KH Cambodia", "CM Cameroon", "CA Canada", "KY Cayman Islands", "CF Central African Republic", "TD Chad",
        "CL Chile", "CN China", "CX Christmas Island", "CC Cocos (Keeling) Islands", "CO Colombia", "KM Comoros", "CG Congo",
        "CD Congo, Democratic Republic of the", "CK Cook Islands", "CR Costa Rica", "CI Cote d'Ivoire", "HR Croatia", "CU Cuba",
        "CW Curacao", "CY Cyprus", "CZ Czechia", "DK Denmark", "DJ Djibouti", "DM Dominica", "DO Dominican Republic", "EC Ecuador",
        "EG Egypt", "SV El Salvador", "GQ Equatorial Guinea", "ER Eritrea", "EE Estonia", "SZ Eswatini", "ET Ethiopia",
        "FK Falkland Islands", "FO Faroe Islands", "FJ Fiji", "FI Finland", "FR France", "GF French Guiana", "PF French Polynesia",
        "TF French Southern Territories", "GA Gabon", "GM Gambia", "GE Georgia", "DE Germany", "GH Ghana", "GI Gibraltar", "GR Greece",
        "GL Greenland", "GD Grenada", "GP Guadeloupe", "GU Guam", "GT Guatemala", "GG Guernsey", "GN Guinea", "GW Guinea-Bissau",
        "GY Guyana", "HT Haiti", "HM Heard Island and McDonald Islands", "VA Holy See", "HN Honduras", "HK Hong Kong", "HU Hungary",
        "IS Iceland", "IN India", "ID Indonesia", "IR Iran", "IQ Iraq", "IE Ireland", "IM Isle of Man", "IL Israel", "IT Italy",
        "JM Jamaica", "JP Japan", "JE Jersey", "JO Jordan", "KZ Kazakhstan", "KE Kenya", "KI Kiribati", "KP Korea, North",
        "KR Korea, South", "KW Kuwait", "KG Kyrgyzstan", "LA Laos", "LV Latvia", "LB Lebanon", "LS Lesotho", "LR Liberia", "LY Libya",
        "LI Liechtenstein", "LT Lithuania", "LU Luxembourg", "MO Macao", "MG Madagascar", "MW Malawi", "MY Malaysia", "MV Maldives",
        "ML Mali", "MT Malta", "MH Marshall Islands", "MQ Martinique", "MR Mauritania", "MU Mauritius", "YT Mayotte", "MX Mexico",
        "FM Micronesia", "MD Moldova", "MC Monaco", "MN Mongolia", "ME Montenegro", "MS Montserrat", "MA Morocco", "MZ Mozambique",
        "MM Myanmar", "NA Namibia", "NR Nauru", "NP Nepal", "NL Netherlands", "NC New Caledonia", "NZ New Zealand", "NI Nicaragua",
        "NE Niger", "NG Nigeria", "NU Niue", "NF Norfolk Island", "MK North Macedonia", "MP Northern Mariana Islands", "NO Norway",
        "OM Oman", "PK Pakistan", "PW Palau", "PS Palestine", "PA Panama", "PG Papua New Guinea", "PY Paraguay", "PE Peru",
        "PH Philippines", "PN Pitcairn", "PL Poland", "PT Portugal", "PR Puerto Rico", "QA Qatar", "RE Reunion", "RO Romania",
        "RU Russia", "RW Rwanda", "BL Saint Barthelemy", "SH Saint Helena", "KN Saint Kitts and Nevis", "LC Saint Lucia",
        "MF Saint Martin", "PM Saint Pierre and Miquelon", "VC Saint Vincent and the Grenadines", "WS Samoa", "SM San Marino",
        "ST Sao Tome and Principe", "SA Saudi Arabia", "SN Senegal", "RS Serbia", "SC Seychelles", "SL Sierra Leone", "SG Singapore",
        "SX Sint Maarten", "SK Slovakia", "SI Slovenia", "SB Solomon Islands", "SO Somalia", "ZA South Africa",
        "GS South Georgia and the South Sandwich Islands", "SS South Sudan", "ES Spain", "LK Sri Lanka", "SD Sudan", "SR Suriname",
        "SJ Svalbard and Jan Mayen", "SE Sweden", "CH Switzerland", "SY Syria", "TW Taiwan", "TJ Tajikistan", "TZ Tanzania",
        "TH Thailand", "TL Timor-Leste", "TG Togo", "TK Tokelau", "TO Tonga", "TT Trinidad and Tobago", "TN Tunisia", "TR Turkey",
        "TM Turkmenistan", "TC Turks and Caicos Islands", "TV Tuvalu", "UG Uganda", "UA Ukraine", "AE United Arab Emirates",
        "GB United Kingdom", "US United States", "UM United States Minor Outlying Islands", "UY Uruguay", "UZ Uzbekistan",
        "VU Vanuatu", "VE Venezuela", "VN Viet Nam", "VG Virgin Islands (British)", "VI Virgin Islands (U.S.)", "WF Wallis and Futuna",
        "EH Western Sahara", "YE Yemen", "ZM Zambia", "ZW Zimbabwe"
    };

    // TypeSysAlert name, then title, button title and contents; "####" is a line break and the
    // maintenance texts take the time left as {0}.
    static readonly string[,] ALERTS =
    {
        { "FRIEND_REQUEST_COMPLETE", "FRIENDS", "OK", "Your friend request has been sent." },
        { "FRIEND_REMOVE_COMPLETE", "FRIENDS", "OK", "The friend has been removed." },
        { "DO_NOT_REMOVE_FB_FRIEND", "FRIENDS", "OK", "Facebook friends cannot be removed." },
        { "ALREADY_SENT_CHIP", "FRIENDS", "OK", "You have already sent chips to this friend today." },
        { "INVITED_ERR", "FRIENDS", "OK", "This friend has already been invited." },
        { "AUTO_FOLD_THREE_COUNT", "NOTICE", "OK", "You did not act for 3 turns in a row,####so you have left the table." },
        { "CONNECTION_FAIL", "NETWORK", "QUIT", "Could not connect to the server.####The game will close." },
        { "NOT_ENOUGH_CHIP", "NOTICE", "OK", "You do not have enough chips." },
        { "NOT_ENOUGH_USER", "NOTICE", "OK", "There are not enough players to start." },
        { "AUTH_FAIL", "SIGN IN", "QUIT", "Your sign-in could not be verified.####The game will close." },
        { "YOUR_CAM_FIRST", "CAMERA", "OK", "Turn on your own camera first." },
        { "CAM_GRANT_NOT", "CAMERA", "QUIT", "The camera permission was not granted.####The game will close." },
        { "RETRY_AFTER_SECONDS", "NOTICE", "OK", "Please try again in a few seconds." },
        { "IAB_COMPLETED", "STORE", "OK", "Your purchase has been restored." },
        { "IAB_PENDING", "STORE", "OK", "Your purchase is being restored.####Please wait a moment." },
        { "IAB_RESOTRED", "STORE", "OK", "Your purchase has been credited." },
        { "SERVER_REQ_FAILD", "NETWORK", "OK", "The server did not answer.####Please try again." },
        { "MAINTENANCE_DOING", "MAINTENANCE", "OK", "The server is closing for maintenance.####Time left: {0}####Please come back when it is over." },
        { "MAINTENANCE_LESS_TEN", "MAINTENANCE", "OK", "Server maintenance begins in {0}.####You will leave the table when it begins." },
        { "MAINTENANCE_TOURNAMENT", "MAINTENANCE", "OK", "Server maintenance begins soon.####Tournaments cannot be entered now." },
        { "LOGIN_FAIL", "SIGN IN", "QUIT", "Sign-in failed.####The game will close." },
        { "UPDATE_REQUIRED", "UPDATE", "OK", "A new version is available.####Please update the game." },
        { "ERROR_SERVER", "ERROR", "OK", "A server error occurred.####Please try again later." },
        { "HAVE_NO_FRIENDS_GUEST", "FRIENDS", "OK", "You have no friends yet.####Sign in with Facebook to play with your friends." },
    };

    /// <summary>
    /// One entry per BIG_BLINDS value in the same order, so entry 0 is the 100 big blind level and
    /// entry 12 the 1000000 one.
    /// </summary>
    static List<BuyInMoney> _buyIns = new List<BuyInMoney>();
    /// <summary>
    /// Built in COUNTRIES order, so an index from GetCountryIndexFromCode is also a position in
    /// that array.
    /// </summary>
    static List<CountryVO> _countries = new List<CountryVO>();
    /// <summary>
    /// Keyed by the first column of ALERTS with the default ordinal comparison, so a lookup must
    /// match the name's case exactly.
    /// </summary>
    static Dictionary<string, AlertDescription> _alerts = new Dictionary<string, AlertDescription>();

    public static void Init()
    {
        _buyIns.Clear();
        foreach (double bb in BIG_BLINDS)
        {
            // For the first level, bb 100 gives StakeMin 50, StakeMax 100, BuyinMin 2000 and
            // BuyinMax 10000. The values stay double, so an odd big blind would keep a half in
            // StakeMin.
            _buyIns.Add(new BuyInMoney { StakeMin = bb / 2, StakeMax = bb, BuyinMin = bb * BUYIN_MIN_BB, BuyinMax = bb * BUYIN_MAX_BB });
        }

        _countries.Clear();
        foreach (string country in COUNTRIES)
        {
            // Each entry must be a two-letter code, one space, then the name: "CI Cote d'Ivoire"
            // splits into "CI" and "Cote d'Ivoire".
            _countries.Add(new CountryVO(country.Substring(0, 2), country.Substring(3)));
        }

        _alerts.Clear();
        // GetLength(0) counts the rows of the two-dimensional array, so a new alert needs only a
        // new row of four strings.
        for (int i = 0; i < ALERTS.GetLength(0); i++)
        {
            // Assigning through the indexer means a repeated name keeps the later row instead of
            // throwing as Add would.
            _alerts[ALERTS[i, 0]] = new AlertDescription { title = ALERTS[i, 1], titleOfButtons = ALERTS[i, 2], contents = ALERTS[i, 3] };
        }
    }

    /// <summary>
    /// stakeIndex is 0-based: a table_code of 1 reads level 0.
    /// </summary>
    public static BuyInMoney GetBuyInMoney(int stakeIndex)
    {
        // Valid indexes run 0 to 12; anything else makes the List indexer throw, and before Init
        // every index does.
        return _buyIns[stakeIndex];
    }

    public static List<CountryVO> GetCountry()
    {
        // Returns the table itself, not a copy, so a caller that changes it changes what every
        // later lookup sees.
        return _countries;
    }

    public static CountryVO GetCountry(int index)
    {
        // The index is a position in COUNTRIES order; an index out of range throws.
        return _countries[index];
    }

    /// <summary>
    /// Matches the code in any case; null when no country has it.
    /// </summary>
    public static CountryVO GetCountry(string code)
    {
        // FindIndex gives -1 when nothing matches, and that is turned into null here instead of an
        // index error.
        int index = GetCountryIndexFromCode(code);
        return index < 0 ? null : _countries[index];
    }

    public static int GetCountryIndexFromCode(string code)
    {
        // A null code matches no entry and gives -1.
        return _countries.FindIndex(vo => string.Equals(vo.Code, code, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Exp at which the level starts.
    /// </summary>
    public static ulong GetCurrentExp(int level)
    {
        // Levels of 1 or less return 0 before the cast, so a negative level never becomes a huge
        // ulong; level 10 starts at 500 * 9 * 10 = 45000.
        return level <= 1 ? 0 : EXP_STEP * (ulong)(level - 1) * (ulong)level;
    }

    /// <summary>
    /// Exp at which the next level starts.
    /// </summary>
    public static ulong GetNextExp(int level)
    {
        // GetNextExp(10) is GetCurrentExp(11) = 55000, so level 10 spans 10000 exp, and in general
        // level n spans 1000 * n.
        return GetCurrentExp(level + 1);
    }

    /// <summary>
    /// Name of a hand ranking from 0 (high card) to 9 (royal flush); empty for any other value.
    /// </summary>
    public static string GetRankText(int handRanking, bool isUpper)
    {
        if (handRanking < 0 || handRanking >= RANK_NAMES.Length)
            return string.Empty;

        // Upper case is made on demand with ToUpper, so "Full House" becomes "FULL HOUSE" while
        // the array keeps one spelling.
        return isUpper ? RANK_NAMES[handRanking].ToUpper() : RANK_NAMES[handRanking];
    }

    public static AlertDescription GetUiDescriptin(string key)
    {
        AlertDescription alert;
        // The TryGetValue result is ignored, so an unknown key leaves alert at the default of
        // AlertDescription instead of throwing; a null key throws from the dictionary.
        _alerts.TryGetValue(key, out alert);
        return alert;
    }
}
