/*
 * Deals decks and sends play commands, then checks where cards end up (table, place, stock pack or
 * target), whether they are face down, and how undo, stock reopening, hints, the timer and ads
 * behave. A full deal holds 28 table cards, 23 in the stock and 1 on place. Card numbers refer to
 * deal positions, and WinClicks clears the Win layout.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Harness
{
    [Fact]
    public void DrawPutsTheTopStockCardFaceUpOnPlaceAndALowerOneDoesNothing()
    {
        Deal(Deck(Win));
        // Drawing moves the top card to place face up, so the stock goes from 23 to 22.
        CardInformation top = Play.StockTop(Game);
        Play.Do("draw");
        Assert.True(top.IsPlace && !top.GetComponent<CardClosed>().IsClosed);
        Assert.Same(Game.place.transform, top.transform.parent);
        Assert.Equal(22, Stock);

        // cards[0] is a lower card, so clicking it must leave it closed in the pack and keep the
        // stock at 22.
        CardInformation lower = Game.pack.GetComponent<CardPack>().cards[0].GetComponent<CardInformation>();
        lower.gameObject.SendMessage("OnMouseDown");
        Play.Run(1);
        Assert.True(lower.IsPack && lower.GetComponent<CardClosed>().IsClosed);
        Assert.Equal(22, Stock);
    }

    [Fact]
    public void KingsAndPairsOfThirteenClearOnlyWhenFree()
    {
        Deal(Deck(Win));
        // Card 16 is covered, so clicking it selects nothing.
        Play.Do("card 16");
        Assert.Null(Game.CurrentCard);
        Play.Do("card 28");
        // Card 28 clears alone, being a king.
        Assert.True(Card(28).IsTarget);
        Play.Do("card 24");
        // Clicking the selected card again deselects it.
        Play.Do("card 24");
        Assert.Null(Game.CurrentCard);
        Play.Do("card 24");
        Play.Do("card 26");
        // Clicking 26 leaves 24 selected instead of pairing with it.
        Assert.Same(Card(24), Game.CurrentCard);
        Play.Do("card 25");
        Assert.True(Card(24).IsTarget && Card(25).IsTarget && !Card(26).IsTarget);
        // The target holds three cards: the king and the pair 24 and 25.
        Assert.Equal(3, Game.target.transform.childCount);
    }

    [Fact]
    public void EmptyingPlaceOpensTheStockTopAndOneUndoPutsBothBack()
    {
        // Seed 1 opens with a king on place.
        Play.Boot();
        Play.Do("play seed 1");
        CardInformation king = Game.place.transform.GetChild(0).GetComponent<CardInformation>();
        CardInformation next = Play.StockTop(Game);
        Assert.Equal(13, king.range);
        // Clearing the king empties place, which opens the next stock card there. A single undo
        // must reverse both steps.
        Play.Do("place");
        Assert.True(king.IsTarget && next.IsPlace && !next.GetComponent<CardClosed>().IsClosed);
        Play.Do("undo");
        Assert.True(king.IsPlace && next.IsPack && next.GetComponent<CardClosed>().IsClosed);
        Assert.Equal(new[] { king.transform }, new[] { Game.place.transform.GetChild(0) });
        Assert.Equal(23, Stock);
    }

    [Fact]
    public void UndoPutsBackDrawsKingsAndPairsAndOtherwiseOnlyDeselects()
    {
        Deal(Deck(Win));
        Vector3 start = Card(22).transform.position;
        Play.Do("card 22");
        Play.Do("undo");
        Assert.Null(Game.CurrentCard);
        Assert.False(Tinted(Card(22)));

        CardInformation drawn = Play.StockTop(Game);
        Play.Do("draw");
        Play.Do("card 28");
        Play.Do("card 22");
        Play.Do("card 23");
        // Three undos reverse the draw, the king and the pair, in that order.
        Play.Do("undo");
        Play.Do("undo");
        Play.Do("undo");
        Assert.Equal(28, Game.table.transform.childCount);
        Assert.Equal(start, Card(22).transform.position);
        Assert.True(drawn.IsPack && drawn.GetComponent<CardClosed>().IsClosed);
        Assert.Equal(0, Game.target.transform.childCount);
    }

    /// <summary>Win's table with a bottom row that holds no move, and an ace last in the stock.</summary>
    private static int[] Stuck => Deck(Win.Take(21).Concat(new[] { 1, 2, 3, 4, 5, 7, 7, 1 }).ToArray());

    private static void DrawAll()
    {
        // Each draw lowers the stock count by one, which ends the loop.
        while (Stock > 0)
        {
            Play.Do("draw");
        }
    }

    [Fact]
    public void ReopeningReturnsPlacesCardsFaceDownAndUndoTakesThemBack()
    {
        Deal(Stuck);
        DrawAll();
        Assert.NotNull(GameObject.Find("ReopenSign"));
        Play.Do("reopen");
        Assert.Null(GameObject.Find("ReopenSign"));
        // Reopening puts 23 cards back in the pack and leaves one on place. Undo restores all 24
        // cards to place.
        Assert.Equal(23, Stock);
        Assert.Equal(1, Game.place.transform.childCount);
        // Each card is face down exactly when it is in the pack.
        Assert.True(Game.pack.GetComponent<CardPack>().cards.All(c => c.GetComponent<CardInformation>().IsPack == c.GetComponent<CardClosed>().IsClosed));
        Play.Do("undo");
        Assert.Equal(0, Stock);
        Assert.Equal(24, Game.place.transform.childCount);
        Assert.NotNull(GameObject.Find("ReopenSign"));
    }

    [Fact]
    public void TheStockReopensTwiceThenNoMovesShowsOnce()
    {
        Deal(Stuck);
        DrawAll();
        Play.Do("reopen");
        DrawAll();
        Assert.NotNull(GameObject.Find("ReopenSign"));
        // The second reopen is the last one allowed, so the next run-out shows the no-moves dialog
        // instead of the sign.
        Play.Do("reopen");
        DrawAll();
        Assert.Null(GameObject.Find("ReopenSign"));
        Assert.Equal(new[] { "NoMovesDialog(Clone)" }, Dialogs);
        Play.Do("undo");
        Play.Do("draw");
        // Undoing and drawing again must not add a second dialog.
        Assert.Single(Dialogs);
    }

    [Fact]
    public void HintTintsTheFirstMoveAndTakesAHintOrOffersToBuy()
    {
        Deal(Deck(Win));
        Play.Do("hint");
        // The first move is the king at 28, and taking the hint lowers the count from 10 to 9.
        Assert.True(Tinted(Card(28)));
        Assert.Equal(9, PlayerPrefs.GetInt("HCNT"));
        Assert.Equal("9", HintSctipt.instance.GetComponent<TextMesh>().text);
        Assert.Empty(Dialogs);

        PlayerPrefs.SetInt("HCNT", 0);
        Play.Do("hint");
        Assert.Equal(new[] { "BuyHintsDialog(Clone)" }, Dialogs);
        Play.Do("buy");
        // Buying opens a second dialog on top of the buy dialog.
        Assert.Equal(2, Dialogs.Length);
    }

    [Fact]
    public void ClosedModeTurnsUncoveredCardsUpAndUndoTurnsThemDown()
    {
        Deal(Deck(Win), closed: true);
        Assert.All(Enumerable.Range(1, 21), n => Assert.True(Card(n).GetComponent<CardClosed>().IsClosed));
        Assert.All(Enumerable.Range(22, 7), n => Assert.False(Card(n).GetComponent<CardClosed>().IsClosed));
        Play.Do("card 16");
        Assert.Null(Game.CurrentCard);
        Play.Do("card 22");
        Play.Do("card 23");
        // Clearing 22 and 23 uncovers 16, which turns face up, while 17 stays covered and face
        // down.
        Assert.False(Card(16).GetComponent<CardClosed>().IsClosed);
        Assert.True(Card(17).GetComponent<CardClosed>().IsClosed);
        Play.Do("undo");
        Assert.True(Card(16).GetComponent<CardClosed>().IsClosed);
    }

    [Fact]
    public void ClearingTheTableWinsStopsTheTimerAndKeepsTheBestTime()
    {
        Deal(Deck(Win), timed: true);
        foreach (int n in WinClicks)
        {
            Play.Do("card " + n);
        }
        Assert.Equal(new[] { "WinDialog(Clone)" }, Dialogs);
        Assert.Equal(1, Lines("sound: win"));
        Assert.Equal(1, Lines("analytics: GAME game_open_time WIN_GAME 1"));
        // The best time stays near the elapsed play time.
        Assert.InRange(Settings.GetMaxRating(), 25, 35);
        string timer = Game.TimerObject.GetComponent<TextMesh>().text;
        Play.Do("wait 5");
        // Waiting five more seconds must leave the stopped timer unchanged.
        Assert.Equal(timer, Game.TimerObject.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TheTimerCountsDownAndLosesAtZero()
    {
        Deal(Deck(Win), timed: true);
        // The timer counts down from five minutes, so 300 seconds reach 00:00 and lose the round.
        Assert.Equal("04:59", Game.TimerObject.GetComponent<TextMesh>().text);
        Play.Do("wait 300");
        Assert.Equal("00:00", Game.TimerObject.GetComponent<TextMesh>().text);
        Assert.Equal(new[] { "LoseDialog(Clone)" }, Dialogs);
        Assert.Equal(1, Lines("sound: lose"));
        Assert.Equal(1, Lines("analytics: GAME lose_open_time LOSE_GAME 1"));

        Deal(Deck(Win));
        // An untimed deal hides the timer.
        Assert.False(Game.TimerObject.activeSelf);
    }

    [Fact]
    public void EveryThirdRoundShowsAnAd()
    {
        Play.Boot();
        // Clearing the log drops the ad lines written during boot, so only the three rounds are
        // counted.
        Out.GetStringBuilder().Clear();
        Play.Do("play seed 2");
        Play.Do("play seed 2");
        Play.Do("play seed 2");
        Assert.Equal(1, Lines("ad shown"));
    }
}
