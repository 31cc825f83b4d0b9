// Stand-in for the ExitGames.Client.Photon namespace, which the game imports but takes nothing from.
namespace ExitGames.Client.Photon
{
}
