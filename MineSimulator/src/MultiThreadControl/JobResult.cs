/*
 * Declares a void callback type that receives a JobResults value.
 */
namespace MultiThreadControl
{
    public delegate void JobCompletedDelegate(JobResults result);
}
