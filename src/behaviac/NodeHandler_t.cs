/*
 * Callback taking a behavior task, an agent and user data, returning bool.
 */
namespace behaviac
{
    public delegate bool NodeHandler_t(BehaviorTask task, Agent agent, object user_data);
}
