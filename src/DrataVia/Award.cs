/*
 * Declares an empty internal Award class whose only member is a parameterless constructor.
 */
namespace DrataVia {

    class Award {

        public Award() {
            
        }
    }

}
