// Stands in for the InControl input library (src only imports its namespace).
namespace InControl
{
}
