// namespace imported by TORSATOR.BDOT500_Map.services.FeatureUpdater; none of its types is used
namespace ZWCommand.Command
{
}
