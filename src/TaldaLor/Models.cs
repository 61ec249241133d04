/*
 * Defines the client-side model classes that the mapper fills from server packets: per-user play
 * statistics, user profile data with change notifications, and tournament list, detail, round and
 * stats records. Constructors set numbers to zero and strings to empty, so a model read before any
 * response arrives yields defaults instead of null strings. USER_INFO pairs plain fields with
 * properties. Only writes through those properties, or a call to OnChangeNoti, raise its change
 * events, so subscribers hear of changes only on those paths.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDARIA.Packet;
using System;
namespace TaldaLor
{
    namespace Protocol
    {
        /// <summary>
        /// Play counters for one user. best_hand and num_played_stakes are kept as strings, and
        /// winnings use unsigned 64-bit values.
        /// </summary>
        public class GAME_STATUS
        {
            public int num_folded_preflop;
            public int num_folded_flop;
            public int num_folded_turn;
            public int num_folded_river;
            public int num_raise;
            public int total_played;
            public UInt64 total_winning;
            public UInt64 biggest_winning;
            public string best_hand;
            public string num_played_stakes;
            public int num_tournament_win;

            public GAME_STATUS()
            {
                num_folded_preflop = 0;
                num_folded_flop = 0;
                num_folded_turn = 0;
                num_folded_river = 0;
                num_raise = 0;
                total_played = 0;
                total_winning = 0;
                biggest_winning = 0;
                best_hand = string.Empty;
                num_played_stakes = string.Empty;
                num_tournament_win = 0;
            }
        }

        /// <summary>
        /// Profile and currency record. Both the lowercase fields and the matching properties are
        /// public, and setting a field directly skips the change event that the property setter
        /// raises.
        /// </summary>
        public class USER_INFO
        {
            public UInt64 uid;
            public string name;
            public string face_url;
            public UInt64 gem;
            public int level;
            public UInt64 exp;
            public UInt64 chip;
            public string country_code;
            public int have_mega_bonus;
            public UInt64 last_time_bonus;
            public UInt64 last_daily_bonus;
            public int daily_bonus_day;
            public int time_bonus_index;
            public Sprite spriteCountry;
            /// <summary>
            /// Neither the field initializer nor the constructor sets this, so it is null until
            /// SpriteProfile is assigned.
            /// </summary>
            private Texture _spriteProfile;
            /// <summary>
            /// The constructor does not set using_items, so it is null until assigned.
            /// </summary>
            public List<ITEM_USE_INFO> using_items;

            public USER_INFO()
            {
                uid = 0;
                name = string.Empty;
                face_url = string.Empty;
                chip = 0;
                gem = 0;
                level = 0;
                exp = 0;
                country_code = string.Empty;
                have_mega_bonus = 0;
                last_time_bonus = 0;
                last_daily_bonus = 0;
                daily_bonus_day = 0;
                time_bonus_index = 0;

            }

            #region setter getter
            /// <summary>
            /// Each notifying setter stores the value and then raises its event even when the value
            /// is unchanged, so setting Exp to its current value still notifies subscribers.
            /// </summary>
            public System.UInt64 Exp
            {
                get
                {
                    return exp;
                }
                set
                {
                    exp = value;
                    if (_eOnChangedExp != null)
                        _eOnChangedExp(value);
                }
            }
            public int Level
            {
                get
                {
                    return level;
                }
                set
                {
                    level = value;
                    if (_eOnChangedLevel != null)
                        _eOnChangedLevel(value);
                }
            }
            public System.UInt64 Chip
            {
                get
                {
                    return chip;
                }
                set
                {
                    chip = value;
                    if (_eOnChangedChip != null)
                        _eOnChangedChip(value);
                }
            }
            public System.UInt64 Gem
            {
                get
                {
                    return gem;
                }
                set
                {
                    gem = value;
                    if (_eOnChangedGem != null)
                        _eOnChangedGem(value);
                }
            }

            public string UserName
            {
                get
                {
                    return name;

                }
                set
                {
                    name = value;
                    if (_eOnChangedUsername != null)
                        _eOnChangedUsername(value);
                }
            }

            public Texture SpriteProfile
            {
                get
                {
                    return _spriteProfile;
                }
                set
                {
                    _spriteProfile = value;
                    if (_eOnChangedProfile != null)
                        _eOnChangedProfile(value);
                }
            }

            /// <summary>
            /// FaceUrl and Using_Items only store the value; no event fires for them.
            /// </summary>
            public string FaceUrl
            {
                get
                {
                    return face_url;
                }
                set
                {
                    face_url = value;
                }
            }

            public List<ITEM_USE_INFO> Using_Items
            {
                get
                {
                    return using_items;
                }
                set
                {
                    using_items = value;
                }
            }
            #endregion

            /// <summary>
            /// These are multicast delegate events, so a handler added twice is called twice.
            /// </summary>
            public event Action<UInt64> _eOnChangedExp;
            public event Action<Int32> _eOnChangedLevel;
            public event Action<UInt64> _eOnChangedGem;
            public event Action<UInt64> _eOnChangedChip;
            public event Action<string> _eOnChangedUsername;
            public event Action<Texture> _eOnChangedProfile;
            public event Action<List<ITEM_USE_INFO>> _eOnChangedItemUseInfo;
            /// <summary>
            /// Re-raises six events with the current values, in the order gem, chip, level, name,
            /// profile, exp, so a subscriber attached after the values were written still receives
            /// them. The face URL and items are not announced.
            /// </summary>
            public void OnChangeNoti()
            {
                if (_eOnChangedGem != null)
                    _eOnChangedGem(gem);

                if (_eOnChangedChip != null)
                    _eOnChangedChip(chip);

                if (_eOnChangedLevel != null)
                    _eOnChangedLevel(level);

                if (_eOnChangedUsername != null)
                    _eOnChangedUsername(name);

                if (_eOnChangedProfile != null)
                    _eOnChangedProfile(_spriteProfile);

                if (_eOnChangedExp != null)
                    _eOnChangedExp(exp);
            }
        }



        #region TOURNAMENTS

        /// <summary>
        /// tournamentsList is created inline, so it is never null, even before the first list
        /// response. The mapper clears and refills this same list.
        /// </summary>
        public class TOURNAMENT
        {
            public List<TOURNAMENT_INFO> tournamentsList = new List<TOURNAMENT_INFO>();
        }

        public class TOURNAMENT_INFO
        {
            public int tm_code;
            public int category_code;
            public string title;
            public string sub_title;
            public int round;
            public string bg_image;
            public string chip_image;
            public string prize_image;
            public string tm_chip_image;
            public int min_level;
            public int max_players;
            public int time_for_raised;
            /// <summary>
            /// Has 3 fixed slots, all null until the mapper fills them; a tournament with fewer
            /// rounds leaves the trailing slots null.
            /// </summary>
            public TOURNAMENT_ROUND_INFO[] rounds = new TOURNAMENT_ROUND_INFO[3];


            public TOURNAMENT_INFO()
            {
                tm_code = 0;
                category_code = 0;
                title = string.Empty;
                sub_title = string.Empty;
                round = 0;
                bg_image = string.Empty;
                chip_image = string.Empty;
                prize_image = string.Empty;
                tm_chip_image = string.Empty;
                min_level = 0;
                max_players = 0;
                time_for_raised = 0;
            }
        }

        public class TOURNAMENT_ROUND_INFO
        {
            public int tm_code;
            public int round;
            public int buy_in_chip;
            public int buy_in_gem;
            public float buy_in_payment;
            public int min_blind;
            public int max_blind;
            public ulong starting_stack;
            /// <summary>
            /// Each round starts with 3 zeroed prize entries per currency; the mapper replaces
            /// these arrays with the packet's.
            /// </summary>
            public ulong[] prize_chip = new ulong[3];
            public ulong[] prize_gem = new ulong[3];

            public TOURNAMENT_ROUND_INFO()
            {
                tm_code = 0;
                round = 0;
                buy_in_chip = 0;
                buy_in_gem = 0;
                buy_in_payment = 0;
                min_blind = 0;
                max_blind = 0;
                starting_stack = 0;
            }
        }

        /// <summary>
        /// Both parts start as default objects, so reading the detail before a response gives zeros
        /// and empty strings. The mapper later swaps in new objects rather than editing these.
        /// </summary>
        public class TOURNAMENT_DETAIL
        {
            public TOURNAMENT_INFO tournamentInfor = new TOURNAMENT_INFO();
            public TOURNAMENT_STATS tournamentStats = new TOURNAMENT_STATS();
        }

        /// <summary>
        /// Holds per-user progress in one tournament, copied by the mapper from the detail
        /// response.
        /// </summary>
        public class TOURNAMENT_STATS
        {
            public int tm_code;
            public ulong uid;
            public int num_joined;
            public int num_win;
            public int num_win_for_ring;
            public int num_ring;
            public int next_round;
            public int progress_round;

            public TOURNAMENT_STATS()
            {
                tm_code = 0;
                uid = 0;
                num_joined = 0;
                num_win = 0;
                num_win_for_ring = 0;
                num_ring = 0;
                next_round = 0;
                progress_round = 0;
            }
        }
        #endregion
    }
}
