using System.Collections.Generic;


public class FSM
{
    // variables públicas
    public int ACTUAL_STATE
    {
        get
        {
            if (actualState != null)
            {
                return actualState.STATE;
            }
            else
            {
                // -1 means no state has been entered yet.
                return -1;
            }
        }
        private set { }
    }
    public int LAST_STATE
    {
        get
        {
            if (lastState != null)
            {
                return lastState.STATE;
            }
            else
            {
                return -1;
            }
        }
        private set { }
    }
    // Main variables
    State actualState;                                      // the actual state
    State lastState;                                        // the last state
    Dictionary<int, State> dicStates;        // a dictionary of states
    bool FSMactive;                                         // indicates if the Finite state machine is started

    // constructor that takes as parameter the initial state
    public FSM(State initialState)
    {
        dicStates = new Dictionary<int, State>();
        // The initial state is registered so ChangeState can return to it by its id.
        dicStates.Add(initialState.STATE, initialState);
        actualState = initialState;
        lastState = null;
        FSMactive = true;
        actualState.Enter();
    }

    // empty constructor
    public FSM()
    {
        dicStates = new Dictionary<int, State>();
    }

    // method to add a new state
    public void AddState(State state)
    {
        // A duplicate STATE id makes Dictionary.Add throw ArgumentException.
        dicStates.Add(state.STATE, state);
    }

    // method to start the FSM
    public void StartFSM(State state)
    {
        // This state is not registered, so AddState it too if ChangeState must reach it later.
        actualState = state;
        lastState = null;
        FSMactive = true;
        actualState.Enter();
    }

    // method to change the state with the given id, if the id of the state is not present this method does nothing
    public void ChangeState(int istate)
    {
        // check if the state exist
        if (dicStates.ContainsKey(istate))
        {
            // exit from the current state and put in last state
            actualState.Exit();
            // The state being left becomes the target of ReturnToLastState.
            lastState = actualState;

            // change the actual state with the new state
            actualState = dicStates[istate];

            // then enter the new state
            actualState.Enter();
        }
    }


    // method to return to the last state.
    public void ReturnToLastState()
    {
        // lastState must be non-null. Calling this twice swaps back: going A to B, then returning,
        // gives A with lastState B.
        actualState.Exit();

        State tempState = actualState;

        // change the actual state with the new state
        actualState = lastState;

        // then enter the new state
        actualState.Enter();

        lastState = tempState;
    }
    // Update - this is to be called in the Update of the Monobehaviour that uses it.. and we pass in the delta time
    public void CustomUpdate(float delta)
    {
        // The empty constructor leaves FSMactive false until StartFSM runs.
        if (FSMactive && actualState != null)
        {
            actualState.Execute(delta);
        }
    }

    // method to release the FSM
    public void Release()
    {
        // The machine stops, so CustomUpdate no longer executes the current state.
        FSMactive = false;
        dicStates.Clear();
    }
}
