/*
 * Checks Document's undo and redo: PrepareDoAction records the state before a change, UndoOne and
 * RedoOne move between recorded points and return false when there is none, and the change events
 * fire in a fixed order and number.
 */
using Xunit;

namespace Tests
{
    public class DocumentTests
    {
        [Fact]
        public void UndoAndRedoMoveOneChangeBackAndForth()
        {
            var document = new Document.Document();
            int documentChanged = 0, undoRedoChanged = 0;
            document.DocumentChangedEvent += () => documentChanged++;
            document.UndoRedoChangedEvent += () => undoRedoChanged++;
            Assert.False(document.UndoOne());

            document.PrepareDoAction();
            document.WorkSpace.CreateTitle().SetText("first");

            Assert.True(document.UndoOne());
            Assert.Equal(0u, document.WorkSpace.GetTitleCount());
            Assert.False(document.UndoOne());
            Assert.True(document.RedoOne());
            Assert.Equal("first", document.WorkSpace.GetTitle(0).GetText());
            Assert.False(document.RedoOne());
            // The counts are exact across all six undo and redo calls, so a missing or extra raise
            // of either event fails the test.
            Assert.Equal(2, documentChanged);
            Assert.Equal(3, undoRedoChanged);
        }

        [Fact]
        public void NewChangeDropsTheRedoPoints()
        {
            var document = new Document.Document();
            document.PrepareDoAction();
            document.WorkSpace.CreateTitle();
            document.UndoOne();

            // Preparing a new change after an undo must empty the redo list, so the undone title
            // can no longer be redone.
            document.PrepareDoAction();

            Assert.Empty(document.RedoList);
            Assert.False(document.RedoOne());
        }

        [Fact]
        public void UndoAndRedoSetTheLengthBackBeforeTheDocumentChanges()
        {
            // The length is set to 20 before PrepareDoAction, so the recorded point holds 20 and
            // the later 40 is the change.
            var document = new Document.Document { DocumentLength = 20 };
            document.PrepareDoAction();
            document.DocumentLength = 40;
            var changed = new System.Collections.Generic.List<string>();
            document.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            document.DocumentChangedEvent += () => changed.Add("DocumentChanged");

            Assert.True(document.UndoOne());
            Assert.Equal(20, document.DocumentLength);
            Assert.True(document.RedoOne());
            Assert.Equal(40, document.DocumentLength);
            // On both undo and redo, the DocumentLength notification must come before
            // DocumentChangedEvent.
            Assert.Equal(new[] { "DocumentLength", "DocumentChanged", "DocumentLength", "DocumentChanged" }, changed);
        }

        [Fact]
        public void LengthChangeIsAnnouncedOnce()
        {
            var document = new Document.Document();
            var changed = new System.Collections.Generic.List<string>();
            document.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            document.DocumentLength = 20;
            // Setting the same value a second time must not notify again.
            document.DocumentLength = 20;

            Assert.Equal(new[] { "DocumentLength" }, changed);
        }
    }
}
