/*
 * Ties action definitions to the base converter, whose Construct refuses creation with
 * CreationNotSupportedException.
 */
using IXVEVO.GARROLOR.ServiceModel;
using ServiceStack;

namespace IXVEVO.GARROLOR.Service
{
	public class ActionDefConstructor : BaseTrimMainObjectConverter
	{
		public override BaseObjectTypes TypeToConvert
		{
			get { return BaseObjectTypes.ActionDef; }
		}
	}
}
