using JalneTec.WelvaLio.Contract;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Writes the index file (.idx) of a cue: one entry per frame, see <see cref="IndexBuilder"/>.
	/// </summary>
	public class BuildIndex : IProcessCommandInput
	{
		public async Task Execute(ProcessorContext context, IInputReader inputReader)
		{
			var indexBuilder = new IndexBuilder(context.SourceFilename);
			try
			{
				while (await inputReader.GetFrame() is { } frame)
					indexBuilder.WriteFrame(frame);
			}
			finally
			{
				indexBuilder.Close();
			}
		}
	}
}
