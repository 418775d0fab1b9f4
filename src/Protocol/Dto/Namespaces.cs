// Namespaces that the windows import and that hold no message of their own.
namespace Protocol.Dto.CheckDto
{
}

namespace Protocol.Dto.JinBiDto
{
}
