// Stand-in for the Google Play Games plug-in (a game server, not rebuilt): a participant of a
// real-time room.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string ParticipantId { get; }
        public string DisplayName { get; }
        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }
    }
}
