# Hands RubyInterpreter.instance its evaluator: runs RubyDotNet.RubyEvaluator.install through Mono's
# embedding API, found among the process's own symbols.
require 'fiddle'
lib, ptr = Fiddle.dlopen(nil), Fiddle::TYPE_VOIDP
image = Fiddle::Function.new(lib['mono_image_loaded'], [ptr], ptr).call('RubyDotNet')
klass = Fiddle::Function.new(lib['mono_class_from_name'], [ptr, ptr, ptr], ptr).call(image, 'RubyDotNet', 'RubyEvaluator')
install = Fiddle::Function.new(lib['mono_class_get_method_from_name'], [ptr, ptr, Fiddle::TYPE_INT], ptr).call(klass, 'install', 0)
Fiddle::Function.new(lib['mono_runtime_invoke'], [ptr, ptr, ptr, ptr], ptr).call(install, nil, nil, nil)
