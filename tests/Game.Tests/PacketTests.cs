/*
 * Checks that packets survive encoding and decoding unchanged. Frame builds the same byte layout
 * the network send path produces: a length header followed by the packet's own encoding. Each test
 * fills a packet, frames it, decodes the frame into a fresh instance, and compares every field.
 * One test covers a flat login request with several strings. The other covers a table-entry reply
 * whose nested game state holds arrays of seats, cards and pots.
 */
using System;
using System.IO;
using CYDARIA.Packet;
using Xunit;

public class PacketTests
{
    // Framed as NetworkConnection.Send does: [int32 length incl. itself] + Encode (key, fields).
    static byte[] Frame(IProtocol packet)
    {
        var ms = new MemoryStream();
        packet.Encode(ms);
        // The header's value counts its own 4 bytes. A 60-byte encoding gives a 64-byte frame
        // whose header reads 64.
        var frame = new byte[ms.Length + 4];
        BitConverter.GetBytes(frame.Length).CopyTo(frame, 0);
        // GetBuffer can return a backing array longer than the data, so only ms.Length bytes are
        // copied and no slack reaches the frame.
        Array.Copy(ms.GetBuffer(), 0, frame, 4, ms.Length);
        return frame;
    }

    [Fact]
    public void LoginRequestRoundTripsItsStrings()
    {
        var req = new LOGIN_REQ { site_code = (int)SITE_CODE.SITE_CODE_FB, site_id = "fb-1001", site_name = "홍길동",
            site_email = "a@b.c", device = "Pixel", os = "Android 14", version = "1.0.7", face_url = "http://127.0.0.1/f.png",
            country_code = "kr", access_token = "tok" };
        var frame = Frame(req);
        // Encode writes the packet's key first, so it sits right after the 4-byte length header.
        Assert.Equal(LOGIN_REQ.Key, BitConverter.ToUInt32(frame, 4));

        var got = new LOGIN_REQ();
        // Decode starts at the length header and returns how many bytes it consumed, which must be
        // the whole frame.
        Assert.Equal(frame.Length, got.Decode(frame, 0));
        Assert.Equal(req.site_code, got.site_code);
        Assert.Equal("fb-1001", got.site_id);
        // A non-ASCII name must come back intact, so the string encoding has to carry multibyte
        // characters.
        Assert.Equal("홍길동", got.site_name);
        Assert.Equal("a@b.c", got.site_email);
        Assert.Equal("Pixel", got.device);
        Assert.Equal("Android 14", got.os);
        Assert.Equal("1.0.7", got.version);
        Assert.Equal("http://127.0.0.1/f.png", got.face_url);
        Assert.Equal("kr", got.country_code);
        Assert.Equal("tok", got.access_token);
    }

    [Fact]
    public void EnterTableReplyRoundTripsTheNestedGame()
    {
        var res = new ENTER_TABLE_RES { db_time = 1700000000, game_info = new GAME_INFO { game_state = 3, dealer_seat_no = 2,
            bb_seat_no = 4, bb_chip = 200, call_chip = 400, last_bet_chip = 200 } };
        // A fresh GAME_INFO must already hold its seats, community cards and pots, because the
        // test fills those slots in place.
        var me = res.game_info.players[4];
        me.seat_no = 4; me.uid = 77; me.name = "Kim"; me.face_url = "f"; me.level = 9; me.country_code = "kr";
        me.player_state = (int)PLAYER_STATE.HAND; me.bet_state = (int)BET_STATE.BET_STATE_BIG_BLIND;
        me.table_chip = 9800; me.current_bet_chip = 200; me.buyin_chip = 10000; me.is_camera_on = 1;
        me.camera_info = new[] { 1, 3, 2, 0 }; me.tm_badge_code = 5;
        res.game_info.community_cards[0] = new HAND_INFO { number = (int)RANK.ACE, symbol = (int)CARD_SYMBOL.SPADE };
        res.game_info.pots[0].total_chip = 400;
        res.game_info.pots[0].players_bet_chip[2] = 200;

        var frame = Frame(res);
        var got = new ENTER_TABLE_RES();
        Assert.Equal(frame.Length, got.Decode(frame, 0));

        Assert.Equal(0, got.err);
        Assert.Equal(1700000000UL, got.db_time);
        var g = got.game_info;
        // The (byte) cast makes the expected tuple's first element match the field's type;
        // otherwise the two tuples would never compare equal.
        Assert.Equal(((byte)3, 2, 4, 200UL, 400UL, 200UL), (g.game_state, g.dealer_seat_no, g.bb_seat_no, g.bb_chip, g.call_chip, g.last_bet_chip));
        Assert.Equal(9, g.players.Length);
        var p = g.players[4];
        Assert.Equal((4, 77UL, "Kim", "f", 9, "kr"), (p.seat_no, p.uid, p.name, p.face_url, p.level, p.country_code));
        // The 3 and 8 are what PLAYER_STATE.HAND and BET_STATE_BIG_BLIND must decode to, since
        // those enum values were set on the seat.
        Assert.Equal((3, 8, 9800UL, 200UL, 10000UL, 1, 5), (p.player_state, p.bet_state, p.table_chip, p.current_bet_chip, p.buyin_chip, p.is_camera_on, p.tm_badge_code));
        Assert.Equal(new[] { 1, 3, 2, 0 }, p.camera_info);
        // An untouched seat decodes with zeroes and an empty name rather than null.
        Assert.Equal((0UL, 0, string.Empty), (g.players[0].uid, g.players[0].player_state, g.players[0].name));
        // ACE comes back as 14 and SPADE as 1; a card never set reads 0/0.
        Assert.Equal((14, 1), (g.community_cards[0].number, g.community_cards[0].symbol));
        Assert.Equal((0, 0), (g.community_cards[4].number, g.community_cards[4].symbol));
        Assert.Equal(400UL, g.pots[0].total_chip);
        // The whole nine-seat bet array round-trips, and only seat 2's 200 is non-zero.
        Assert.Equal(new ulong[] { 0, 0, 200, 0, 0, 0, 0, 0, 0 }, g.pots[0].players_bet_chip);
        Assert.Equal(0UL, g.pots[1].total_chip);
    }
}
