/*
 * Checks that a TimelineViewModel built before any title exists ends with no selected title and no
 * keyframe rows after undo removes the only title.
 */
using Timeline.ViewModel;
using Xunit;

namespace Tests
{
    public class TimelineViewModelTests
    {
        [Fact]
        public void UndoBackToNoTitlesLeavesNoSelectionAndNoRows()
        {
            var document = new Document.Document();
            var timeline = new TimelineViewModel(document);
            document.PrepareDoAction();
            document.WorkSpace.CreateTitle();

            Assert.True(document.UndoOne());

            Assert.Equal(-1, timeline.TitleSelectedIndex);
            Assert.Empty(timeline.KeyFrameAttributes);
        }
    }
}
