/*
 * Base command whose Execute accepts any object and does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class Command : ICommand {
    public Command() {

    }
    
    public virtual void Execute(object o){

    }
}
