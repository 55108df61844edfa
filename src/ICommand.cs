/*
 * A command that runs on an object it is given; Command is the base implementation.
 */
public interface ICommand
{
    void Execute(object o);
}
