/*
 * Empty flag component; AIUpLevelSystem and AutoAddAIExpSystem select entities carrying it.
 */
using Entitas;

[Game]
public class AI : IComponent
{
}
