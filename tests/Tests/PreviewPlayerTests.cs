/*
 * Exercises PreviewPlayerViewModel over a Document holding one title and records every status
 * event the player raises. The tests cover play and pause, the playback clock read on DoRender,
 * clamping or looping past the end at 10, tenth-second steps and their bounds, statuses handed in
 * from another sender such as the timeline, wheel turns becoming middle-button drags along z, and
 * picking a title on screen.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Api;
using PreviewPlayer.ViewModel;
using Xunit;

namespace Tests
{
    public class PreviewPlayerTests
    {
        private readonly Document.Document _document = new Document.Document();
        private readonly PreviewPlayerViewModel _player;
        private readonly List<PreviewPlayerStatusChangedEventArgs> _statuses = new List<PreviewPlayerStatusChangedEventArgs>();

        public PreviewPlayerTests()
        {
            // The title is created before the player, so commands that need titles are enabled;
            // xUnit builds a new instance per test, so no state carries over.
            _document.WorkSpace.CreateTitle();
            _player = new PreviewPlayerViewModel(_document);
            _player.PreviewPlayerStatusChangedEvent += (s, e) => _statuses.Add(e);
        }

        [Fact]
        public void PlayPauseStartsAndStopsPlayback()
        {
            _player.Position = 2;

            _player.PlayPauseCommand.Execute(null);
            Assert.True(_player.IsPlay);
            Assert.True(_statuses[_statuses.Count - 1].IsPlay);
            // The status reports the position playback starts from.
            Assert.Equal(2, _statuses[_statuses.Count - 1].Position);

            _player.PlayPauseCommand.Execute(null);
            Assert.False(_player.IsPlay);
            Assert.False(_statuses[_statuses.Count - 1].IsPlay);
            // A player over a document without titles cannot start playing.
            Assert.False(new PreviewPlayerViewModel(new Document.Document()).PlayPauseCommand.CanExecute(null));
        }

        [Fact]
        public void PlaybackClockAdvancesAndStopsOrLoopsAtTheEnd()
        {
            _player.PlayPauseCommand.Execute(null);
            // Wall time must pass before DoRender for the clock to move the position past 0.
            Thread.Sleep(50);
            _player.DoRender(IntPtr.Zero, false);
            Assert.True(_player.Position > 0);

            // Past the end, 12 is clamped to 10 and playback stops.
            _player.Position = 12;
            Assert.Equal(10, _player.Position);
            Assert.False(_player.IsPlay);

            _player.IsLoopMode = true;
            _player.PlayPauseCommand.Execute(null);
            // In loop mode the same overrun wraps to 0 and playback continues.
            _player.Position = 12;
            Assert.Equal(0, _player.Position);
            Assert.True(_player.IsPlay);
        }

        [Fact]
        public void StepsMoveByATenthAndStopAtTheBounds()
        {
            Assert.False(_player.PreviousCommand.CanExecute(null));
            Assert.False(_player.RewindCommand.CanExecute(null));
            _player.NextCommand.Execute(null);
            // Nine-digit precision absorbs double rounding in the tenth step.
            Assert.Equal(0.1, _player.Position, 9);
            // Stepping back from 0.05 clamps to 0, not -0.05.
            _player.Position = 0.05;
            _player.PreviousCommand.Execute(null);
            Assert.Equal(0, _player.Position);

            // Stepping forward from 9.95 clamps to 10, after which Next and End are disabled.
            _player.Position = 9.95;
            _player.NextCommand.Execute(null);
            Assert.Equal(10, _player.Position);
            Assert.False(_player.NextCommand.CanExecute(null));
            Assert.False(_player.EndCommand.CanExecute(null));
            _player.PreviousCommand.Execute(null);
            Assert.Equal(9.9, _player.Position, 9);
            _player.RewindCommand.Execute(null);
            Assert.Equal(0, _player.Position);
            _player.EndCommand.Execute(null);
            Assert.Equal(10, _player.Position);

            // Loop mode does not make End wrap or start playback; it still lands on 10.
            _player.IsLoopMode = true;
            _player.RewindCommand.Execute(null);
            _player.EndCommand.Execute(null);
            Assert.Equal(10, _player.Position);
            Assert.False(_player.IsPlay);
        }

        [Fact]
        public void StepsRefuseWhilePlayingAndWithoutTitles()
        {
            _player.Position = 5;
            _player.PlayPauseCommand.Execute(null);
            // All four step commands are disabled while playing.
            foreach (var command in new[] { _player.NextCommand, _player.PreviousCommand, _player.RewindCommand, _player.EndCommand })
            {
                Assert.False(command.CanExecute(null));
            }

            // Without titles, only Rewind stays enabled, even at position 5.
            var empty = new PreviewPlayerViewModel(new Document.Document()) { Position = 5 };
            Assert.False(empty.NextCommand.CanExecute(null));
            Assert.False(empty.PreviousCommand.CanExecute(null));
            Assert.False(empty.EndCommand.CanExecute(null));
            Assert.True(empty.RewindCommand.CanExecute(null));
        }

        [Fact]
        public void TimelineStatusMovesThePositionAndStopsPlayback()
        {
            var timeline = new object();
            _player.PlayPauseCommand.Execute(null);

            // A status from another sender with IsPlay false moves the position to 3 and stops
            // playback.
            _player.PreviewPlayerStatusChanged(timeline, new PreviewPlayerStatusChangedEventArgs(false, 3));
            Assert.Equal(3, _player.Position);
            Assert.False(_player.IsPlay);

            // A NaN position is ignored and a negative one is clamped to 0.
            _player.PreviewPlayerStatusChanged(timeline, new PreviewPlayerStatusChangedEventArgs(false, double.NaN));
            Assert.Equal(3, _player.Position);
            _player.PreviewPlayerStatusChanged(timeline, new PreviewPlayerStatusChangedEventArgs(false, -1));
            Assert.Equal(0, _player.Position);
        }

        [Fact]
        public void PositionHandedInWhilePlayingIsWherePlaybackContinues()
        {
            _player.PlayPauseCommand.Execute(null);

            // A status with IsPlay true at 5 keeps playing from 5.
            _player.PreviewPlayerStatusChanged(new object(), new PreviewPlayerStatusChangedEventArgs(true, 5));
            Thread.Sleep(50);
            _player.DoRender(IntPtr.Zero, false);

            Assert.True(_player.IsPlay);
            // The lower bound shows the clock advanced from 5 rather than from the old position;
            // the upper bound shows it did not jump.
            Assert.InRange(_player.Position, 5.01, 6);
        }

        [Fact]
        public void WheelPausesThenDragsAlongZ()
        {
            var drags = new List<PreviewPlayerDragEventArgs>();
            _player.PreviewPlayerDragEvent += (s, e) =>
            {
                // The handler checks that playback is already paused when each drag arrives.
                Assert.False(_player.IsPlay);
                drags.Add(e);
            };
            _player.PlayPauseCommand.Execute(null);

            _player.MouseWheelUpCommand.Execute(null);
            _player.MouseWheelDownCommand.Execute(null);

            // One wheel step up drags +10 along z and one step down -10.
            Assert.Equal(new[] { 10.0, -10.0 }, drags.ConvertAll(d => d.ZValue));
            Assert.All(drags, d => Assert.Equal(DragMouseType.MiddleButton, d.DragMouseType));
        }

        [Fact]
        public void PickSelectsTheTitleUnderThePointer()
        {
            var second = _document.WorkSpace.CreateTitle();
            _player.SetWidthHeight(400, 300);
            double x = 0, y = 0, z = 0;
            // The second title is keyed at time 0 to the point of the z = 0 plane unprojected from
            // pixel (100, 50).
            _document.UnprojectToPlane(100, 50, ref x, ref y, ref z);
            second.GetPosition().CreateKeyframe(0).SetDouble3(x, y, z);
            var changes = new List<Title3DTitleChangedEventArgs>();
            _player.Title3DTitleChangedEvent += (s, e) => changes.Add(e);

            // A miss returns false and raises no title change.
            Assert.False(_player.DealPick(new PreviewPlayerPickerEventArgs(300, 250)));
            Assert.Empty(changes);

            // (105, 52) lies sqrt(5² + 2²) ≈ 5.4 pixels from (100, 50), inside the workspace's
            // 20-pixel pick radius.
            Assert.True(_player.DealPick(new PreviewPlayerPickerEventArgs(105, 52)));
            Assert.Equal(Title3DTitleChangedAction.Select, changes[0].Action);
            Assert.Same(second, changes[0].ChangedItem);
            // The hit also sets the workspace selection to the second title's index.
            Assert.Equal(1, _document.WorkSpace.GetSelectIndex());
        }
    }
}
