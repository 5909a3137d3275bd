using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks a player along the nav mesh: the own player to a picked place (state NavMesh until it
/// arrives or the player takes over), another player to its synced position.
/// </summary>
public class PlayerNavMesh : MonoBehaviour
{
    private NavMeshAgent _agent;

    public StateMove StateMove { get; private set; } = StateMove.Normal;

    private NavMeshAgent Agent => _agent ? _agent : (_agent = GetComponent<NavMeshAgent>());

    public void MoveToPos(Vector3 position)
    {
        StateMove = StateMove.NavMesh;
        Agent.enabled = true;
        Agent.isStopped = false;
        Agent.SetDestination(position);
    }

    public void MoveToPosOtherPlayer(Vector3 position)
    {
        Agent.isStopped = false;
        Agent.SetDestination(position);
    }

    /// <summary>
    /// Back in Normal the agent lets go of the character, so the motor moves it again.
    /// </summary>
    public void ChangeState(StateMove state)
    {
        StateMove = state;
        if (state == StateMove.Normal)
        {
            Agent.ResetPath();
            Agent.enabled = false;
        }
    }

    private void Update()
    {
        if (StateMove == StateMove.NavMesh && !Agent.hasPath)
        {
            ChangeState(StateMove.Normal);
        }
    }
}
