/*
 * Handler taking TitleColorFaceTypeChangedEventArgs, matching ITitleColorFaceTypeChangedEvent's
 * event.
 */
namespace Api
{
    public interface ITitleColorFaceTypeChanged
    {
        void TitleColorFaceTypeChanged(object sender, TitleColorFaceTypeChangedEventArgs e);
    }
}
