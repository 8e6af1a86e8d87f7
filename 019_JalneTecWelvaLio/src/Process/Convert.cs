using JalneTec.WelvaLio.Contract;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Copies every frame to the output; the output writer's universe map renumbers them.
	/// </summary>
	public class Convert : IProcessCommandInputOutput
	{
		public async Task Execute(ProcessorContext context, IInputReader inputReader, IOutputWriter outputWriter)
		{
			while (await inputReader.GetFrame() is { } frame)
				await outputWriter.Output(context, frame);
		}
	}
}
