/*
 * Checks the edge cases and single branches that the jobs in JobTests depend on: a full inventory,
 * clues found before a restart, clicks, drags and drops on empty cells, answer indices out of
 * range, a suspect with no dialogue left, and dossier fields revealed one at a time. Each test
 * drives the scene with the same text commands through SceneTest.Run and compares screen text or
 * GameState.
 */
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void ItemStaysInTheWorldWhenEveryCellIsTaken()
    {
        // The test takes these ten AddClue calls to fill every cell, so the receipt finds no free
        // cell and stays in the world.
        for (int i = 0; i < 10; i++)
            GameScene.Instance.CluesController.AddClue("pepper", 1);
        Assert.Contains("World/Item receipt", Run("pick receipt"));
        Assert.Empty(Game.Instance.GameState.FoundClues);
    }

    [Fact]
    public void ItemFoundBeforeIsGoneAtTheNextStart()
    {
        // A clue saved as found keeps its item out of the world after the restart, while the
        // glove, never picked, is still there.
        string screen = Run("pick receipt", "save", "restart");
        Assert.DoesNotContain("World/Item receipt", screen);
        Assert.Contains("World/Item glove", screen);
    }

    [Fact]
    public void EmptyCellClickAndDragChangeNothing()
    {
        // Cell 3 is empty and nothing is being dragged, so a click, a drag and a drop must each
        // leave the screen exactly as before.
        string before = Run("pick receipt", "I");
        Assert.Equal(before, Run("cell 3"));
        Assert.Equal(before, Run("drag 3"));
        Assert.Equal(before, Run("drop 0"));
    }

    [Fact]
    public void DropOnAnEmptyCellMovesTheClueThere()
    {
        // Dropping on the empty cell 4 moves the receipt there and empties cell 0; its stored
        // Position becomes 4.
        string screen = Run("pick receipt", "I", "drag 0", "drop 4");
        Assert.Contains(ClueCell(4) + "Image: receipt", screen);
        Assert.DoesNotContain(ClueCell(0) + "Image", screen);
        Assert.Equal(4, Game.Instance.GameState.CluesData[0].Position);
    }

    [Fact]
    public void AnswerOutOfRangeChangesNothingAndEachAnswerLeadsToItsOwnDialogue()
    {
        // The chef's first answer screen offers answers 0 and 1 only, so "answer 2" returns the
        // same screen. Answer 1 leads to a different line than answer 0 does in JobTests.
        string answers = Run("talk chef", "next", "next", "next", "next");
        Assert.Equal(answers, Run("answer 2"));
        Assert.Contains(Dialogue + "DialoguePanel/Line: Какую пиццу вы не любите?", Run("answer 1"));
    }

    [Fact]
    public void SuspectWithNoDialogueLeftKeepsTheWindowShut()
    {
        // Both courier dialogues are played to their ends, so a third talk opens no window and the
        // courier stays in the world.
        string screen = Run("talk courier", "next", "next", "next", "talk courier", "next", "next", "talk courier");
        Assert.DoesNotContain(Dialogue, screen);
        Assert.Contains("World/Character courier", screen);
    }

    [Fact]
    public void IDoesNothingWhileADialogueIsOpen()
    {
        // "I" is ignored while the chef's dialogue is open.
        Assert.DoesNotContain("Canvas/Inventory", Run("talk chef", "I"));
    }

    [Fact]
    public void ParagraphRevealsOnlyItsOwnField()
    {
        // Leaving the chef with "bye" after his opening still reveals Occupation, and none of the
        // other listed fields appear.
        string screen = Run("talk chef", "bye", "I", "dossier");
        Assert.Contains(Dossier + "Occupation: Шеф-повар пиццерии", screen);
        foreach (string field in new[] { "LikePizza", "DislikePizza", "Allergy", "Hobbies", "Characteristic", "Testimony" })
            Assert.DoesNotContain(Dossier + field, screen);
    }
}
