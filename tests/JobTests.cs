/*
 * Plays each job of the game through SceneTest.Run, which sends text commands such as "pick
 * receipt", "I", "drag 0" or "talk chef" to the scene and returns the last screen as path lines.
 * Each test then checks that screen text and, where the screen is not enough,
 * Game.Instance.GameState. Run can be called several times in one test, and each call goes on from
 * where the previous one stopped. Save, restart and reset commands carry state across a restart
 * through the PlayerPrefs file that SceneTest points at a fresh temporary path.
 */
using System.Linq;
using Xunit;

/// <summary>
/// One test for each job of the game, played from the start as the player plays it.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartAGame()
    {
        // With no commands Run returns the starting screen, which must equal this list exactly:
        // items first, then characters, each on its own line.
        Assert.Equal("World/Item receipt\nWorld/Item glove\nWorld/Character chef\nWorld/Character courier", Run());
        Assert.Contains("chef_name_rus;Марко Росси", Game.Instance.DataFileCSV);
        Assert.Empty(Game.Instance.GameState.CluesData);
    }

    [Fact]
    public void IOpensAndClosesTheInventory()
    {
        // The first "I" opens the inventory on the clue page, with the picked receipt's title
        // shown; a second "I" closes it again.
        Assert.Contains(Clues + "Title: Чек", Run("pick receipt", "I"));
        Assert.DoesNotContain("Canvas/Inventory", Run("I"));
    }

    [Fact]
    public void BookmarksSwitchPagesAndCloseHidesTheInventory()
    {
        string dossier = Run("pick receipt", "I", "dossier");
        // The "dossier" bookmark replaces the clue page, and "evidence" brings it back; each page
        // hides the other.
        Assert.Contains(Dossier + "Name: Имя: ", dossier);
        Assert.DoesNotContain(Clues, dossier);
        string evidence = Run("evidence");
        Assert.Contains(Clues + "Title: Чек", evidence);
        Assert.DoesNotContain(Dossier, evidence);
        Assert.DoesNotContain("Canvas/Inventory", Run("close"));
    }

    [Fact]
    public void PickedClueGoesToTheFirstFreeCell()
    {
        // The receipt goes into cell 0 and is dragged to cell 2, and the inventory is closed
        // before the glove is picked. The glove then lands in cell 0, the first free cell.
        // FoundClues keeps pick order, not cell order.
        string screen = Run("pick receipt", "I", "drag 0", "drop 2", "I", "pick glove", "I");
        Assert.Contains(ClueCell(0) + "Image: glove", screen);
        Assert.Contains(ClueCell(2) + "Image: receipt", screen);
        Assert.DoesNotContain("World/Item", screen);
        Assert.Equal(new[] { "receipt", "glove" }, Game.Instance.GameState.FoundClues);
    }

    [Fact]
    public void OpeningSelectsTheFirstClueAndAClickShowsAnother()
    {
        string opened = Run("pick receipt", "pick glove", "I");
        // Opening the inventory selects cell 0 and fills the clue page from it; a click on cell 1
        // moves the border, so only one cell is bordered at a time.
        Assert.Contains(ClueCell(0) + "Border: selected", opened);
        Assert.Contains(Clues + "Image: receipt", opened);
        Assert.Contains(Clues + "Description: Чек из пиццерии, пробитый в полночь.", opened);
        string clicked = Run("cell 1");
        Assert.Contains(ClueCell(1) + "Border: selected", clicked);
        Assert.DoesNotContain(ClueCell(0) + "Border", clicked);
        Assert.Contains(Clues + "Title: Перчатка", clicked);
    }

    [Fact]
    public void DraggingAClueOntoAnotherSwapsThem()
    {
        // While a clue is dragged, a copy of its cell follows the mouse under MouseFollower.
        Assert.Contains("Canvas/MouseFollower/ClueCell/Image: receipt", Run("pick receipt", "pick glove", "I", "drag 0"));
        // Dropping on an occupied cell swaps the two clues, and the follower copy is removed.
        string dropped = Run("drop 1");
        Assert.Contains(ClueCell(0) + "Image: glove", dropped);
        Assert.Contains(ClueCell(1) + "Image: receipt", dropped);
        Assert.DoesNotContain("MouseFollower", dropped);
    }

    [Fact]
    public void TalkingGoesLineByLineThroughAnswersToTheEnd()
    {
        // A dialogue 10 of the chef, lines and answer, stays out of his dialogue 1.
        typeof(Game).GetProperty("DataFileCSV").SetValue(Game.Instance, Game.Instance.DataFileCSV.Concat(new[]
            { "dialogue_chef_10_0_chef;Не из этого разговора.", "dialogue_chef_10_nextDialogue;0", "answer_chef_10_0;Чужой ответ;2" }).ToArray());
        // The first line belongs to Дэн, and the character leaves the world while the window is
        // open; the first "next" switches the speaker to the chef.
        string opened = Run("talk chef");
        Assert.Contains(Dialogue + "CharacterImage: chef", opened);
        Assert.Contains(Dialogue + "DialoguePanel/Name: Дэн", opened);
        Assert.DoesNotContain("World/Character chef", opened);
        Assert.Contains(Dialogue + "DialoguePanel/Name: Марко Росси", Run("next"));
        // After four lines in all, the answer buttons appear.
        Assert.Contains(Dialogue + "Answers/Answer0/Text: Просто ответьте на вопрос.", Run("next", "next", "next"));
        Assert.Contains(Dialogue + "DialoguePanel/Line: Я закрывал кухню один", Run("answer 0"));
        // Three more lines end the dialogue. The window closes, the chef returns to the world,
        // exactly one clue, pepper, is found, and the chef's stored dialogue number is 9.
        string ended = Run("next", "next", "next");
        Assert.DoesNotContain(Dialogue, ended);
        Assert.Contains("World/Character chef", ended);
        Assert.Equal("pepper", Game.Instance.GameState.CluesData.Single().Key);
        Assert.Equal(9, Game.Instance.GameState.CharacterDialogueNumber["chef"]);

        // "bye" closes the courier's dialogue early; the courier's stored dialogue number is then
        // 1.
        string closed = Run("talk courier", "bye");
        Assert.DoesNotContain(Dialogue, closed);
        Assert.Contains("World/Character courier", closed);
        Assert.Equal(1, Game.Instance.GameState.CharacterDialogueNumber["courier"]);
    }

    [Fact]
    public void DossierShowsSuspectsInOrderMetWithTheirRevealedFields()
    {
        // The courier is met before the chef, so the dossier lists the courier in cell 0 and the
        // chef in cell 1. The fields shown are those revealed by the two courier talks.
        string screen = Run("talk courier", "next", "next", "next", "talk courier", "next", "next", "talk chef", "bye",
            "I", "dossier");
        Assert.Contains("Dossier/Content/DossierCell(Clone)#0/Image: courier", screen);
        Assert.Contains("Dossier/Content/DossierCell(Clone)#1/Image: chef", screen);
        Assert.Contains(Dossier + "Name: Ольга Петрова", screen);
        Assert.Contains(Dossier + "Characteristic: Всегда спешит", screen);
        Assert.Contains(Dossier + "Testimony: Видела чужую машину у чёрного хода.", screen);
    }

    [Fact]
    public void SavedGameComesBackAfterARestart()
    {
        // The chef's dialogue runs to its end and gives the pepper clue, which is moved from cell
        // 0 to cell 2. After save and restart, the clue is still in cell 2, the chef's testimony
        // is still in the dossier and his dialogue number is still 9.
        Run("talk chef", "next", "next", "next", "next", "answer 0", "next", "next", "next", "I", "drag 0", "drop 2",
            "save", "restart");
        Assert.Contains(ClueCell(2) + "Image: pepper", Run("I"));
        Assert.Contains(Dossier + "Testimony: В ночь кражи закрывал кухню один.", Run("dossier"));
        Assert.Equal(9, Game.Instance.GameState.CharacterDialogueNumber["chef"]);
    }

    [Fact]
    public void ResetSaveMakesTheNextStartANewGame()
    {
        // Reset after save means the restart finds no saved game, so the receipt is back in the
        // world and no clues are held.
        Assert.Contains("World/Item receipt", Run("pick receipt", "save", "reset", "restart"));
        Assert.Empty(Game.Instance.GameState.CluesData);
    }

    [Fact]
    public void DropdownSampleWritesBothIndicesOrTheError()
    {
        // The expected text holds a backslash followed by n, not a line break. A second index of
        // -1 gives the error text instead of the two indices.
        Assert.Contains("Canvas/DropdownSample/Text: Selected values:\\n0 - 2", Run("dropdown 0 2"));
        Assert.Contains("Canvas/DropdownSample/Text: Error: Please make a selection", Run("dropdown 1 -1"));
    }
}
