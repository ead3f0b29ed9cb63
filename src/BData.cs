// data can be passed trhough FSM
public class BData
{
    int data;
}
