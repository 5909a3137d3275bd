/*
 * Game-specific names for the shared user and team DTOs, adding no members.
 */
using Brirovel.Common.DTO;

public class SailingGamePlayer : UserInfo
{
}

public class SailingGameBoat: TeamInfo
{
}
