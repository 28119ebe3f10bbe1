/*
 * Runs one test that builds an event system, a tip card with its OK button and a messages handler,
 * then queues two tips. It checks which of the card's parts each tip fills in, that repeated
 * clicks end a tip only once, that the next tip waits for the card's exit, and that reading stops
 * after the last one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static OverworldScene;

// Overworld tips: the tips a cleared level hands to UIOverworldMessagesHandler are shown one after
// another on the tip card (UIOverworldTips); the card's OK button plays its exit animation, and
// the van may move again once the last tip is read.
public class TutorialTests : EngineTest
{
    [Fact]
    public void TipsFromAClearedLevelAreReadOneByOneWithTheCardsOkButton()
    {
        // The clicks below go through EventSystem.current, so an EventSystem must exist first.
        Scenes.Make<EventSystem>("EventSystem");
        UIOverworldTips card = TipCard(out Button ok);
        UIOverworldMessagesHandler handler = Scenes.Make<UIOverworldMessagesHandler>("UIOverworldMessagesHandler", h => h.tipCard = card);
        int endings = 0;
        UnityEvent ending = new UnityEvent();
        ending.AddListener(() => endings++);
        // Only the first tip has this picture, so image_big shows for it and is hidden for the
        // second.
        Sprite picture = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero, 100f);

        handler.ReceiveMessages(new Tip { title = "Towers", tip = "Build towers on the grid", big_img = picture, extraEndingEvent = ending });
        handler.ReceiveMessages(new Tip { title = "Dogs", title2 = "Rescue", tip = "Free caged dogs" });
        // The handler counts as reading as soon as tips are queued, before any frame runs.
        Assert.True(handler.readingMessage);
        Engine.Step();

        Assert.True(card.gameObject.activeSelf);
        Assert.Equal("Towers", card.txt_title.text);
        Assert.Equal("Build towers on the grid", card.txt_tipText.text);
        Assert.False(card.txt_title_extra.gameObject.activeSelf);
        Assert.True(card.image_big.gameObject.activeSelf);
        Assert.False(card.iconContainer.activeSelf);

        EventSystem.current.PointerClick(ok.gameObject);
        // A second click while the first tip is leaving must not fire its ending event again.
        EventSystem.current.PointerClick(ok.gameObject);
        Assert.Equal(1, endings);
        // Five frames in, the exit is still playing and the first tip stays shown.
        Engine.Run(5);
        Assert.Equal("Towers", card.txt_title.text);

        Engine.Run(15);
        Assert.True(card.gameObject.activeSelf);
        Assert.Equal("Dogs", card.txt_title.text);
        Assert.True(card.txt_title_extra.gameObject.activeSelf);
        Assert.Equal("Rescue", card.txt_title_extra.text);
        Assert.False(card.image_big.gameObject.activeSelf);
        Assert.True(handler.readingMessage);

        EventSystem.current.PointerClick(ok.gameObject);
        Engine.Run(20);
        Assert.False(card.gameObject.activeSelf);
        Assert.False(handler.readingMessage);
        // Still 1 because the second tip has no ending event.
        Assert.Equal(1, endings);
    }
}
