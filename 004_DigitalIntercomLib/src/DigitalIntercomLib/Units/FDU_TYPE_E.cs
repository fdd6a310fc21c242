/*
 * Tells primary front-door units apart from secondary ones, with Primary first.
 */
namespace DigitalIntercomLib.Units
{
 public enum FDU_TYPE_E
 {
  Primary,
  Secondary
 }
}
